/*
 * Gives a soup trap a random mesh and color on creation and swaps in a new BoxCollider once the
 * mesh is set.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Soup : Trap, IPoolable
    {
        /// <summary>
        /// This class handles the Soup mesh and color variants for the trap
        /// 
        /// Method : A
        /// 
        /// </summary>

        [SerializeField] private MeshFilter filter;
        [SerializeField] private Mesh[] meshes;
        [SerializeField] private Color[] colors;


        #region STATES

        protected override void OnCreate()
        {
            base.OnCreate();
            filter.mesh = meshes[UnityEngine.Random.Range(0, meshes.Length)];
            BoxCollider bc = GetComponent<BoxCollider>();
            if(bc != null)
            { Destroy(bc); }
            // A newly added BoxCollider sizes itself to the mesh bounds, so replacing the old one
            // makes the collider fit the chosen mesh.
            gameObject.AddComponent<BoxCollider>();
            GetComponent<Vertex>().SetColor(colors[UnityEngine.Random.Range(0, colors.Length)]);
        }

        #endregion
    }
}
