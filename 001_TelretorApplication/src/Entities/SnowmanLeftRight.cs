/*
 * Runs a sliding snowman obstacle: OnCreate faces it randomly to -90 or 90 degrees Y and clears
 * old tweens, then a caller's SetPoint starts an endless slide between targetX and -targetX while
 * currentDirection tracks the leg in progress.
 */
using UnityEngine;
using Telretor.Entities;
using Telretor.Application.Managers;
using DG.Tweening;

namespace Telretor.Application.Entities
{
    public class SnowmanLeftRight : MovingTrap, IPoolable
    {
        /// <summary>
        /// This class handles the Snowman slide animation for the obstacle
        /// 
        /// Method : A
        /// 
        /// </summary>

        private float leftX, rightX;


        #region STATES

        protected override void OnCreate()
        {
            base.OnCreate();
            if(Math.Probably())
            { SetRotationY(-90); }
            else
            { SetRotationY(90); }
            StopTweens();
        }
        #endregion

        #region SNOWMAN_CTRL
        /// <summary>
        /// Use this method to slide snowman
        /// </summary>
        public void SetPoint(float targetX)
        {
            // RANDOM DURATION 
            var duration = Math.Random(SettingsManager.pattern.minCarTime, SettingsManager.pattern.maxCarTime);

            // Positive targetX starts heading RIGHT; zero or negative starts LEFT.
            if (targetX > 0)
            { currentDirection = Direction.RIGHT; }
            else
            { currentDirection = Direction.LEFT; }

            // Both legs share one random duration from the pattern's minCarTime..maxCarTime and
            // keep the Y and Z read when SetPoint runs. For example, targetX 4 starts RIGHT, flips
            // to LEFT on reaching 4 and back to RIGHT on reaching -4.
            Sequence(Move(duration, targetX, GetPositionY(), GetPositionZ()).SetEase(Ease.InSine),
            Finish(() => ChangeDirection()),
            Move(duration, -targetX, GetPositionY(), GetPositionZ()).SetEase(Ease.InSine),
            Finish(() => ChangeDirection()),
             Loops(LoopType.Restart));
        }

        /// <summary>
        /// Set direction to components
        /// </summary>
        private void ChangeDirection()
        {
            if (currentDirection == Direction.RIGHT)
            { currentDirection = Direction.LEFT; }
            else
            { currentDirection = Direction.RIGHT; }
        }
        #endregion

    }
}
