using UnityEngine;
using Telretor.Entities;
using Telretor.Application.Managers;
using DG.Tweening;

namespace Telretor.Application.Entities
{
    public class Mallet : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the Mallet rotation for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>

        #region STATES

        protected override void OnCreate() 
        {
            base.OnCreate();
            // The yaw is whole degrees from 0 to 359, picked again on each reuse from the pool.
            SetRotationY(UnityEngine.Random.Range(0, 360));
        }

        #endregion
    }
}
