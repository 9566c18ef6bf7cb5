/*
 * Factory contract for Spine attachments, with one method for each kind; each method takes the
 * owning skin and a name, and the region and mesh methods also take an asset path.
 */
namespace Esoteric.Spine
{
    public interface AttachmentLoader
    {
        RegionAttachment NewRegionAttachment(Skin skin, string name, string path);
        MeshAttachment NewMeshAttachment(Skin skin, string name, string path);
        BoundingBoxAttachment NewBoundingBoxAttachment(Skin skin, string name);
        PathAttachment NewPathAttachment(Skin skin, string name);
        PointAttachment NewPointAttachment(Skin skin, string name);
        ClippingAttachment NewClippingAttachment(Skin skin, string name);
    }
}
