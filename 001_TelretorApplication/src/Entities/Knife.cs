/*
 * Gives a knife trap a random look each time OnCreate runs. One random index picks both the
 * displayed mesh and the only active child under parent, and a separate random pick sets the
 * vertex color through the Vertex component.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Knife : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the Knife mesh change and color for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>

        [SerializeField] private Mesh[] meshes;
        [SerializeField] private MeshFilter filter;
        [SerializeField] private Color[] colors;
        [SerializeField] private Transform parent;


        #region STATES

        protected override void OnCreate()
        {
            base.OnCreate();
            SetMesh();
        }


        #endregion

        #region KNIFE_LOGIC

        /// <summary>
        /// Method to change mesh and color
        /// </summary>
        private void SetMesh()
        {
            Clear();
            int r = UnityEngine.Random.Range(0, meshes.Length);
            filter.mesh = meshes[r];
            // The same r indexes meshes and parent's children, so parent needs at least
            // meshes.Length children in matching order; Clear has just hidden the rest.
            parent.GetChild(r).gameObject.SetActive(true);
            GetComponent<Vertex>().SetColor(colors[UnityEngine.Random.Range(0, colors.Length)]);
        }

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
