/*
 * Pooled floor piece; all of its behavior, including cleanup behind the camera, comes from
 * Element.
 */
using Telretor.Entities;
using UnityEngine;
using DG.Tweening;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class EnvironmentFloor : Element, IPoolable
    {

        public EnvironmentFloor() { }
        
    }
}
