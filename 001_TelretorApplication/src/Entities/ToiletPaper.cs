using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class ToiletPaper : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the toilet paper rotation for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>
        #region STATES

        protected override void OnCreate() 
        {
            base.OnCreate();
            // The yaw is whole degrees from 0 to 359.
            SetRotationY(UnityEngine.Random.Range(0, 360));
        }

        #endregion
    }
}
