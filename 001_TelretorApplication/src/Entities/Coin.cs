/*
 * Pooled element that on creation resets its scale, collider and rotation and spins about Y.
 * Collect replaces that spin with a fast turn while rising and shrinking, then destroys itself
 * when the sequence finishes.
 */
using DG.Tweening;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Coin : Element, IPoolable
    {
        protected override void OnCreate()
        {
            base.OnCreate();
            StopTweens(false);
            SetScale(1);
            GetComponent<BoxCollider>().enabled = true;
            SetRotationY(0);
            Sequence(RotateBy(1, 0, 360, 0).SetEase(Ease.Linear), Loops());
        }

        public void Collect()
        {
            StopTweens(false);
            // Turns by 180 minus the current Y angle plus three full turns, so it ends facing 180;
            // from 90 it turns 1170 degrees.
            Sequence(
                RotateBy(.2f, 0, 180 - GetRotationY() + 360 * 3, 0).SetEase(Ease.OutSine)
                );

            // Runs beside the spin: rises 2 units in 0.2 s, waits 0.05 s, shrinks to zero in 0.1
            // s, then calls Destroy.
            Sequence(
                MoveBy(.2f, 0, 2, 0).SetEase(Ease.OutSine),
                Delay(.05f),
                Scale(.1f, 0).SetEase(Ease.InSine),
                Finish(() => Destroy()));
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
