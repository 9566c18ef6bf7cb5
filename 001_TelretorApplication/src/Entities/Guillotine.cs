using DG.Tweening;
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    /// <summary>
    /// Pooled swinging trap that chooses a random starting side.
    /// </summary>
    public class Guillotine : Trap, IPoolable
    {
        bool isLeft;
        float angle = 15;
        protected override void OnCreate()
        {
            base.OnCreate();
            isLeft = Random.value > .5f;
            StopTweens(false);
            SetAngle();
        }

        /// <summary>
        /// Starts tilted to one side about Z and rotates by twice the angle to the other, yoyoing;
        /// it then flips the side for the next call.
        /// </summary>
        void SetAngle()
        {
            if (isLeft)
            {
                SetRotationZ(angle);
                Sequence(RotateBy(1, 0, 0, -angle * 2).SetEase(Ease.InOutSine), Loops(LoopType.Yoyo));
            }
            else
            {
                SetRotationZ(-angle);
                Sequence(RotateBy(1, 0, 0, angle * 2).SetEase(Ease.InOutSine), Loops(LoopType.Yoyo));
            }
            isLeft = !isLeft;
        }
    }
}
