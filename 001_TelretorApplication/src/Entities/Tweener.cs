using Telretor.Entities;

namespace Telretor.Application.Entities
{
    /// <summary>
    /// A Node that animates a UI element with the Node tweens.
    /// </summary>
    public class Tweener : Node
    {
    }
}
