/*
 * Pooled background ball used by BGAnimate; its pool starts with 5 elements.
 */
using UnityEngine;
using Telretor.Entities;
using DG.Tweening;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class BGBall : Entity, IPoolable
    {
        public override int GetPoolStartElementsCount()
        {
            return 5;
        }
    }
}
