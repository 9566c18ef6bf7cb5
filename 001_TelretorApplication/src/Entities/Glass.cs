/*
 * Pooled trap adding no behaviour beyond Trap's reaction to losing.
 */
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Glass : Trap, IPoolable
    {
    }

}
