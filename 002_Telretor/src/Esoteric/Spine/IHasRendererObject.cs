/*
 * Exposes an untyped object held for the renderer's use.
 */
namespace Esoteric.Spine
{
    public interface IHasRendererObject
    {
        object RendererObject { get; }
    }
}
