/*
 * Places one mallet per SpawnStep call: a gap of spaceToAndAfter, the mallet at a random integer
 * x, then another gap. Initialize, Clear and SpawnCycle do nothing.
 */
using UnityEngine;
using Telretor.Managers;
using Telretor.Application.Generators;
using Telretor.Application.Entities;

namespace Telretor.Application.Patterns
{
    public class MalletPattern : Telretor.Application.Entities.Pattern
    {

        public MalletPattern(float spaceToAndAfter, float patternLength, bool bridgePattern)
        {
            this.spaceToAndAfter = spaceToAndAfter;
            this.patternLength = patternLength;
            this.bridgePattern = bridgePattern;
        }
        public override void Initialize()
        { }

        public override bool SpawnStep(ref float currentZ, ref float spawnLength, bool lastSpawn = false)
        {
            currentZ += spaceToAndAfter;
            var mallet = PoolsManager.CreateElement<Mallet>();

            // Integer Random.Range excludes the top, so x is one of -5 to 4.
            mallet.SetPosition(Random.Range(-5, 5), 0, currentZ);

            currentZ += spaceToAndAfter;
            // Always false, so spawnLength and patternLength play no part in the result.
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
