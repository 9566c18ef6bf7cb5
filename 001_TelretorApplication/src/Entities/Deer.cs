/*
 * Pooled trap that takes a random Y angle from Math.Random(0, 360) on creation, stops its tweens
 * and, when Math.Probably(30) succeeds, loops a hop 5 units up in 0.4 s and back down in 0.48 s.
 */
using DG.Tweening;
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Deer : Trap, IPoolable
    {
        protected override void OnCreate()
        {
            base.OnCreate();
            SetRotationY(Math.Random(0, 360));
            StopTweens(false);

            if (Math.Probably(30))
                Sequence(
                    MoveBy(.4f, 0, 5, 0).SetEase(Ease.OutSine),
                    MoveBy(.48f, 0, -5, 0).SetEase(Ease.InSine),
                    Loops(LoopType.Restart));
        }
    }
}
