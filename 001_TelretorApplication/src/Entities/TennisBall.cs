using UnityEngine;
using Telretor.Entities;
using DG.Tweening;

namespace Telretor.Application.Entities
{
    public class TennisBall : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the tennis ball animation of movement and scale for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>

        #region STATES

        protected override void OnCreate()
        {
            base.OnCreate();
            StopTweens();
            // With the int 8 passed in, Range picks a float from 7 to 8. The height grows with
            // duration while the timing shrinks.
            var targetTime = 8;
            var duration = UnityEngine.Random.Range(7f, targetTime);
            // For example, duration 7 gives a multiplier of about 1.14, so the rise lasts about
            // 0.34 s; duration 8 gives 1 and 0.3 s.
            var multiplier = targetTime / duration;
            Sequence(MoveBy(0.3f * multiplier, 0, duration, 0).SetEase(Ease.OutSine), MoveBy(0.38f * multiplier, 0, -duration, 0).SetEase(Ease.InSine), Loops());
            // The scale loop lasts 0.68 × the multiplier, the same as the bounce loop, so the
            // squash lands each time the ball hits the ground.
            Sequence(Scale(0.2f * multiplier, 1, 1, 1), Delay(0.41f * multiplier), Scale(0.07f * multiplier, 1.2f, 0.7f, 1).SetEase(Ease.InSine), Loops());
        }
        #endregion
    }
}
