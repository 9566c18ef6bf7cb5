/*
 * Pooled Element whose GetPoolStartElementsCount asks the pool for 100 starting instances.
 */
using Telretor.Entities;
using UnityEngine;
using DG.Tweening;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class EraseBlock : Element, IPoolable
    {

        public EraseBlock() { }

        public override int GetPoolStartElementsCount() {
            return 100;
        }

    }
}
