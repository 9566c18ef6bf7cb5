/*
 * Music node pooled with a starting pool of five elements.
 */
using Telretor.Entities;

namespace Telretor.Audio.Entities
{
    public class Music : Node, IPoolable
    {
        public Music() : base()
        {
        }

        public override int GetPoolStartElementsCount()
        {
            return 5;
        }
    }
}
