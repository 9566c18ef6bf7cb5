/*
 * Runs a car trap that spins endlessly about Y from a random start angle, one turn per time drawn
 * between the pattern's rotation limits. Each frame it sets currentDirection from the train node's
 * position.
 */
using UnityEngine;
using Telretor.Entities;
using DG.Tweening;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class TrapCar : MovingTrap, IPoolable
    {

        [SerializeField] private Node train;

        #region STATES

        protected override void OnCreate()
        {
            base.OnCreate();
            StopTweens();
            SetRotation(0, Math.Random(0, 360), 0);
            Sequence(RotateBy(Math.Random(SettingsManager.pattern.minimumCarRotationTime, SettingsManager.pattern.maximumCarRotationTime), 0, 360, 0).SetEase(Ease.Linear), Loops(LoopType.Incremental));
        }

        #endregion

        protected override void Update()
        {
            base.Update();
            var posx = train.transform.position.x;
            var posz = train.transform.position.z;
            // Either x branch sets the same value, so direction follows z alone: RIGHT when the
            // train's z exceeds the car's, otherwise LEFT.
            if (posx > transform.position.x)
            {
                if (posz > transform.position.z)
                { currentDirection = Direction.RIGHT; }
                else
                { currentDirection = Direction.LEFT; }
            }
            else
            {
                if (posz > transform.position.z)
                { currentDirection = Direction.RIGHT; }
                else
                { currentDirection = Direction.LEFT; }
            }
        }
    }
}
