/*
 * Pooled trap that picks a random mesh from its list on each creation; Random.Range with int
 * bounds excludes the upper one, so each index lands inside the array.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Bottle : Trap, IPoolable
    {
        [SerializeField] MeshFilter filter;
        [SerializeField] Mesh[] meshes;

        protected override void OnCreate()
        {
            base.OnCreate();

            filter.mesh = meshes[Random.Range(0, meshes.Length)];
        }
    }
}
