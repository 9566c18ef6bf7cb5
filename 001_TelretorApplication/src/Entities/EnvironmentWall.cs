/*
 * Pooled wall piece that relies fully on Element for cleanup behind the camera.
 */
using Telretor.Application.Managers;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class EnvironmentWall : Element, IPoolable{

        public EnvironmentWall() { }
    }
}
