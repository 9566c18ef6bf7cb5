using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    /// <summary>
    /// This trap adds no behaviour of its own beyond Trap.
    /// </summary>
    public class Salt : Trap, IPoolable
    {
        /// <summary>
        /// This class represents the Salt trap
        /// 
        /// Method : A
        /// 
        /// </summary>


        #region STATES

        #endregion
    }
}
