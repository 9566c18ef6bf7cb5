/*
 * Pooled trap that switches off every collider child under its colliders root, then pairs a random
 * mesh with the collider child of the same index.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Creme : Trap, IPoolable
    {
        [SerializeField] MeshFilter filter;
        [SerializeField] Transform colliders;
        [SerializeField] Mesh[] meshes;

        protected override void OnCreate()
        {
            base.OnCreate();
            ClearColliders();

            int index = Random.Range(0, meshes.Length);

            filter.mesh = meshes[index];
            // Relies on the children under colliders being ordered like meshes: index 2 shows mesh
            // 2 and turns on child 2.
            colliders.GetChild(index).gameObject.SetActive(true);
        }

        void ClearColliders()
        {
            for (int i = 0; i < colliders.childCount; i++)
            {
                colliders.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
