/*
 * Pooled entity with no behaviour beyond what Entity provides.
 */
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class EraserController : Entity, IPoolable
    {
    }
}
