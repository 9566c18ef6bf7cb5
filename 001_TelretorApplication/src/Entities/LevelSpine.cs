/*
 * Pooled entity that also destroys its own GameObject after the base OnDestroy work.
 */
using UnityEngine;
using Telretor.Entities;
using DG.Tweening;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class LevelSpine : Entity, IPoolable
    {
        protected override void OnDestroy()
        {
            base.OnDestroy();

            Destroy(gameObject);
        }
    }
}
