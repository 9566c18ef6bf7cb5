using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Sleigh : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the Sleigh mesh variants and collider for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>

        [SerializeField] private Mesh[] meshes;
        [SerializeField] private MeshFilter filter;


        #region STATES

        protected override void OnCreate() 
        {
            base.OnCreate();
            // The old box is destroyed and a new one added so the collider fits the new mesh.
            // Destroy only takes effect at the end of the frame.
            BoxCollider bc = GetComponent<BoxCollider>();
            if (bc != null)
            { Destroy(bc); }
            // The mesh is chosen before the collider is added, so the new box takes the new mesh's
            // bounds.
            filter.mesh = meshes[UnityEngine.Random.Range(0, meshes.Length)];
            gameObject.AddComponent<BoxCollider>();
        }


        #endregion
    }
}
