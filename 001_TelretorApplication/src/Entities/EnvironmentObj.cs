/*
 * Pooled scenery that, besides Element's cleanup, bounces when Lose fires with a non-zero
 * parameter.
 */
using Telretor.Entities;
using UnityEngine;
using DG.Tweening;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class EnvironmentObj : Element, IPoolable
    {

        public EnvironmentObj() { }

        public override void Subscribe()
        {
            base.Subscribe();

            Events.Lose += OnLose;
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();

            Events.Lose -= OnLose;
        }

        /// <summary>
        /// Rises by upAmount from Math.Random(1f, 3f) over Math.Random(0.2f, 0.3f), then drops the
        /// same amount over 0.05 + upAmount / 30, e.g. 0.15 for 3, ending at its start height.
        /// </summary>
        protected virtual void OnLose(int parameter)
        {
            if (parameter == 0) return;
            var upAmount = Math.Random(1f, 3f);
            this.Sequence(this.MoveBy(Math.Random(0.2f,0.3f), 0, upAmount, 0).SetEase(Ease.OutSine),
                          this.MoveBy(0.05f + upAmount / 30, 0, -upAmount, 0).SetEase(Ease.InSine)
                          );
        }


    }
}
