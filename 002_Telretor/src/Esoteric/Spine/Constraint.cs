/*
 * Spine constraint contract plus enums for path rotation, path positioning and animation mixing;
 * IConstraint adds an Order to IUpdatable.
 */
namespace Esoteric.Spine
{
    public interface IConstraint : IUpdatable
    {
        int Order { get; }
    }

    public enum RotateMode
    {
        Tangent,
        Chain,
        ChainScale
    }

    public enum PositionMode
    {
        Fixed,
        Percent
    }

    public enum MixPose
    {
        Setup,
        Current,
        CurrentLayered
    }

    public enum MixDirection
    {
        In,
        Out
    }
}
