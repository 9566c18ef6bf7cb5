/*
 * Pooled trap that on each creation takes a random mesh from its list and a random Y angle from 0
 * to 359 degrees.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Cola : Trap, IPoolable
    {
        [SerializeField] MeshFilter filter;
        [SerializeField] Mesh[] meshes;

        protected override void OnCreate()
        {
            base.OnCreate();

            filter.mesh = meshes[Random.Range(0, meshes.Length)];
            SetRotationY(Random.Range(0, 360));
        }
    }
}
