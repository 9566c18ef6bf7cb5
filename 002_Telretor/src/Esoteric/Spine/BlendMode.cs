using System.Runtime.CompilerServices;
using UnityEngine.Rendering;

namespace Esoteric.Spine
{
    /// <summary>
    /// How a slot is blended when drawn.
    /// </summary>
    public enum BlendMode
    {
        Normal,
        Additive,
        Multiply,
        Screen
    }
}
