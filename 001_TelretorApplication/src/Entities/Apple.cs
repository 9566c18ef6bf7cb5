/*
 * Pooled trap with no behaviour beyond Trap's reaction to losing.
 */
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Apple : Trap, IPoolable
    {
    }
}
