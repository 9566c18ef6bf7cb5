/*
 * Pooled trap that, on each creation, picks a random mesh from its list, swaps its capsule
 * collider for a newly added one and turns to a random angle about Y.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Alcohol : Trap, IPoolable
    {
        [SerializeField] MeshFilter filter;
        [SerializeField] Mesh[] meshes;

        protected override void OnCreate()
        {
            base.OnCreate();

            filter.mesh = meshes[Random.Range(0, meshes.Length)];

            var col = GetComponent<CapsuleCollider>();
            if (col != null)
                Destroy(col);

            // Destroy is deferred, so both colliders exist until the frame ends.
            gameObject.AddComponent<CapsuleCollider>();
            SetRotationY(Random.Range(0, 360));
        }
    }
}
