/*
 * Abstract base for traps that adds an Events.Lose handler on top of Entity's subscriptions and,
 * on a nonzero loss parameter, makes the trap jump up a random 1 to 3 units and fall back.
 */
using DG.Tweening;
using Telretor.Application.Managers;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public abstract class Trap : Entity
    {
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
        protected virtual void OnLose(int parameter)
        {
            if (parameter == 0)
                return;

            // The fall time grows with the height, and the drop undoes the rise: a 3-unit jump
            // rises in 0.2 to 0.3 s and falls in 0.05 + 3/30 = 0.15 s.
            float dist = Math.Random(1f, 3f);
            Sequence(
                MoveBy(Math.Random(.2f, .3f), 0, dist, 0).SetEase(Ease.OutSine),
                MoveBy(.05f + dist / 30f, 0, -dist, 0).SetEase(Ease.InSine));
        }
    }

}
