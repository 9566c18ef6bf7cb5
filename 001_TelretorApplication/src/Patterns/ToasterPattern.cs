/*
 * Places a single toaster as a one-shot pattern. Each SpawnStep puts one toaster at x 0, height
 * 2.8, with spaceToAndAfter before and after it, and returns false. It ignores spawnLength and has
 * no length or count to reset, so Initialize, Clear and SpawnCycle are empty.
 */
using Telretor;
using Telretor.Application.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
    public class ToasterPattern : Pattern
    {
        public ToasterPattern(float spaceToAndAfter, bool bridgePattern)
        {
            this.spaceToAndAfter = spaceToAndAfter;
            this.bridgePattern = bridgePattern;
        }

        public override void Initialize()
        {

        }

        public override bool SpawnStep(ref float currentZ, ref float spawnLength, bool lastSpawn = false)
        {
            currentZ += spaceToAndAfter;

            Toaster toaster = PoolsManager.CreateElement<Toaster>();
            toaster.SetPosition(0, 2.8f, currentZ);
            // The side is chosen by a coin flip.
            toaster.SetSide(Random.value > 0.5f);
            currentZ += spaceToAndAfter;
            return false;
        }

        protected override void Clear()
        {

        }

        protected override void SpawnCycle(ref float currentZ, float maxZ, bool lastSpawn)
        {
        }
    }
}
