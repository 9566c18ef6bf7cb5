using UnityEngine;
using Telretor.Entities;
using Telretor.Application.Managers;
using DG.Tweening;

namespace Telretor.Application.Entities
{
    public class Plate : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the Plate color change for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>

        [SerializeField] private Color32[] color;


        #region STATES

        protected override void OnCreate() 
        {
            base.OnCreate();
            // A colour is drawn from the array on each reuse; the array must not be empty.
            Color col = color[UnityEngine.Random.Range(0, color.Length)];
            // The colour is set through the Vertex component, which must be on the same object.
            GetComponent<Vertex>().SetColor(col);
        }

        #endregion
    }
}
