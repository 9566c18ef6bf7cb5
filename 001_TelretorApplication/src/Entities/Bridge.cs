/*
 * Pooled entity that adds nothing to the base creation behaviour.
 */
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Bridge : Entity, IPoolable
    {
        protected override void OnCreate()
        {
            base.OnCreate();
        }
    }
}
