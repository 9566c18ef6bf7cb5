using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Toothbrush : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the toothbrush mesh toggle for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>

        [SerializeField] private MeshFilter filter;
        [SerializeField] private Mesh[] meshes;
        [SerializeField] private Transform parent;

        #region STATES

        protected override void OnCreate()
        {
            base.OnCreate();
            // Hide every child before showing one.
            Clear();
            // Index r picks both the mesh and the matching child; their orders must match.
            int r = UnityEngine.Random.Range(0, meshes.Length);
            filter.mesh = meshes[r];
            parent.GetChild(r).gameObject.SetActive(true);
            SetRotationY(UnityEngine.Random.Range(0, 360));
        }

        #endregion

        #region TOOTHBRUSH_LOGIC

        /// <summary>
        /// Method to deactive all childs (Children's index correspond to the colliders)
        /// </summary>
        private void Clear()
        {
            for(int i = 0; i < parent.childCount; i++)
            {
                parent.GetChild(i).gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
