// Stand-in for UnityEngine's Physics (placeholder: the physics stand-in takes this file over).
namespace UnityEngine
{
    public static partial class Physics
    {
        internal static void Simulate(float step)
        {
        }
    }
}
