/*
 * Sound node pooled with a starting pool of twenty elements.
 */
using Telretor.Entities;

namespace Telretor.Audio.Entities
{
    public class Sound : Node, IPoolable
    {
        public Sound() : base()
        {
        }

        public override int GetPoolStartElementsCount()
        {
            return 20;
        }
    }
}
