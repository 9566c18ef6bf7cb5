/*
 * Pooled table object with no behavior beyond Element's cleanup behind the camera.
 */
using Telretor.Entities;
using UnityEngine;
using DG.Tweening;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class TableObj : Element, IPoolable
    {

        public TableObj() { }

    }
}
