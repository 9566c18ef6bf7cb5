/*
 * Contract for anything stepped by one parameterless Update call.
 */
namespace Esoteric.Spine
{
    public interface IUpdatable
    {
        void Update();
    }
}
