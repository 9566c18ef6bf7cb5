/*
 * Kinds of Spine attachment: the factory kinds plus linked meshes.
 */
namespace Esoteric.Spine
{
    public enum AttachmentType
    {
        Region, Boundingbox, Mesh, Linkedmesh, Path, Point, Clipping
    }
}
