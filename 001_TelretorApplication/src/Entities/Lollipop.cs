using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Lollipop : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the Lollipop rotation and mesh variants for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>

        [SerializeField] private MeshFilter filter;
        [SerializeField] private Mesh[] meshes;


        #region STATES

        protected override void OnCreate()
        { 
            base.OnCreate();
            // Random.Range with ints excludes the max, so the yaw is a whole degree from 0 to 359.
            SetRotationY(UnityEngine.Random.Range(0, 360));
            // The mesh is chosen again on each reuse from the pool; meshes must not be empty.
            filter.mesh = meshes[UnityEngine.Random.Range(0, meshes.Length)];
        }

        #endregion
    }
}
