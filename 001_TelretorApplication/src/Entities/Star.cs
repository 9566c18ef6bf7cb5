using UnityEngine;
using Telretor.Entities;
using DG.Tweening;

namespace Telretor.Application.Entities
{
    public class Star : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the Star animation for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>


        #region STATES

        protected override void OnCreate()
        {
            base.OnCreate();
            // Tweens are stopped first so that a reused star does not stack its spins.
            StopTweens();
            // One full turn each second.
            Sequence(RotateBy(1, 0, 360, 0).SetEase(Ease.Linear), Loops());
        }

        #endregion
    }
}
