/*
 * Gives a trowel trap a random mesh, enables only the collider child with the same index, and
 * turns it to a random Y angle.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Trowel : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the Trowel mesh variants and rotation for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>

        [SerializeField] private MeshFilter filter;
        [SerializeField] private Mesh[] meshes;
        [SerializeField] private Transform colliderParent;

        #region STATES

        protected override void OnCreate() 
        {
            base.OnCreate();
            int r = UnityEngine.Random.Range(0, meshes.Length);
            filter.mesh = meshes[r];
            Clear();
            // Clear runs first so exactly one collider child stays active. colliderParent's
            // children must follow the order of meshes so the collider matches the shape shown.
            colliderParent.GetChild(r).gameObject.SetActive(true);
            SetRotationY(UnityEngine.Random.Range(0f, 360f));
        }

        #endregion

        #region TROWEL_LOGIC

        private void Clear()
        {
            for (int i = 0; i < colliderParent.childCount; i++)
            {
                colliderParent.GetChild(i).gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
