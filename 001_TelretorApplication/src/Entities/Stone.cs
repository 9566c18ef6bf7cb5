using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Stone : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the stone mesh variations and rotation for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>

        [SerializeField] private MeshFilter filter;
        [SerializeField] private MeshCollider meshCollider;
        [SerializeField] private Mesh[] meshes;


        #region STATES
        protected override void OnCreate()
        {
            // The mesh and collider share one pick, so the collision shape always matches what is
            // drawn.
            base.OnCreate();
            Mesh mesh = meshes[UnityEngine.Random.Range(0, meshes.Length)];
            filter.mesh = mesh;
            meshCollider.sharedMesh = mesh;
            // The yaw is whole degrees from 0 to 359.
            SetRotationY(UnityEngine.Random.Range(0, 360));
        }

        #endregion
    }
}
