using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Tools : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the Tools mesh toggle for each different variant element for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>

        [SerializeField] private Mesh[] meshes;
        [SerializeField] private MeshFilter meshFilter;
        [SerializeField] private Transform parent;


        #region STATES

        protected override void OnCreate()
        {
            base.OnCreate();
            // Every child is hidden first, so only the chosen variant is left showing.
            Clear();
            // Index r is both the mesh and the child, so the two lists must stay in the same
            // order.
            int r = UnityEngine.Random.Range(0, meshes.Length);
            meshFilter.mesh = meshes[r];
            parent.GetChild(r).gameObject.SetActive(true);
        }
        #endregion

        #region TOOLS_LOGIC

        /// <summary>
        /// Method to disable all tools on child (Child's index corresponds to the tool)
        /// </summary>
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
