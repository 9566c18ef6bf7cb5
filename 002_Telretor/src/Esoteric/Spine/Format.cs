/*
 * Texture pixel formats, from alpha-only and luminance up to packed 16-bit and 8-bit-per-channel
 * RGBA.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Esoteric.Spine
{
    public enum Format
    {
        Alpha,
        Intensity,
        LuminanceAlpha,
        RGB565,
        RGBA4444,
        RGB888,
        RGBA8888,
    }
}
