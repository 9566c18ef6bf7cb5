using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    /// <summary>
    /// This trap adds no behaviour of its own beyond Trap.
    /// </summary>
    public class Tape : Trap, IPoolable
    {
        /// <summary>
        /// This class represents the Tape trap
        /// 
        /// Method : A
        /// 
        /// </summary>


        #region STATES

        #endregion
    }
}
