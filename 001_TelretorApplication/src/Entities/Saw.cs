using UnityEngine;
using Telretor.Entities;
using DG.Tweening;

namespace Telretor.Application.Entities
{
    public class Saw : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the Saw animation for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>


        #region STATES

        protected override void OnCreate()
        {
            base.OnCreate();
            // Old tweens are stopped first so that a pooled saw never runs two loops.
            StopTweens();
            // It moves 3 to 5 units down in half a second to a second, then yoyos back; the int
            // range excludes -3.
            Sequence(MoveBy(UnityEngine.Random.Range(0.5f, 1f), 0, UnityEngine.Random.Range(-6, -3), 0), Loops(LoopType.Yoyo));
        }
        #endregion
    }
}
