/*
 * Gives a vegetable trap a random mesh and Y rotation when created, showing only the child under
 * parent whose index matches the chosen mesh.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Vegetable : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the Vegetable mesh toggle and rotation for the trap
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
            Clear();
            int r = UnityEngine.Random.Range(0, meshes.Length);
            filter.mesh = meshes[r];
            // r indexes both meshes and parent's children, so parent needs at least meshes.Length
            // children in the same order; Clear has already hidden every other child.
            parent.GetChild(r).gameObject.SetActive(true);
            SetRotationY(UnityEngine.Random.Range(0, 360));
        }
        #endregion

        #region VEGETABLE_LOGIC

        private void Clear()
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                parent.GetChild(i).gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
