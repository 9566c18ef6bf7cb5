/*
 * Blend modes that a Spine slot can render with.
 */
using System.Runtime.CompilerServices;

namespace Esoteric.Spine
{
    public enum BlendMode
    {
        Normal,
        Additive,
        Multiply,
        Screen
    }
}
