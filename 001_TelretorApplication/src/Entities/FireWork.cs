/*
 * Pooled Spine firework whose pool starts with 10 elements.
 */
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class FireWork : Spine, IPoolable
    {
        public override int GetPoolStartElementsCount() 
        {
            return 10;
        }
    }
}
