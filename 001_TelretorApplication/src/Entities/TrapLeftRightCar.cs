/*
 * Runs a car obstacle that only clears leftover tweens on creation. A caller's SetPoint then
 * slides it back and forth along x between targetX and -targetX, flipping currentDirection at each
 * end to match the leg in progress.
 */
using UnityEngine;
using Telretor.Entities;
using Telretor.Application.Managers;
using DG.Tweening;

namespace Telretor.Application.Entities
{
    public class TrapLeftRightCar : MovingTrap, IPoolable
    {
        /// <summary>
        /// This class handles the Trap Car animation for the obstacle
        /// 
        /// Method : A
        /// 
        /// </summary>

        private float leftX, rightX;


        #region STATES

        protected override void OnCreate()
        {
            base.OnCreate();
            StopTweens();
        }
        #endregion

        #region TRAP
        /// <summary>
        /// Use this method to slide car
        /// </summary>
        public void SetPoint(float targetX)
        {
            // RANDOM DURATION 
            var duration = Math.Random(SettingsManager.pattern.minCarTime, SettingsManager.pattern.maxCarTime);

            // Positive targetX starts heading RIGHT; zero or negative starts LEFT.
            if (targetX > 0)
            { currentDirection = Direction.RIGHT; }
            else
            { currentDirection = Direction.LEFT;}

            // Each leg lasts one duration drawn per call from minCarTime..maxCarTime and keeps the
            // Y and Z read when SetPoint runs. For example, targetX 5 heads RIGHT to 5, turns LEFT
            // to -5, then the sequence restarts.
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
            { currentDirection = Direction.RIGHT;}
        }
        #endregion
    }
}
