/*
 * Lays guillotines along z in chunks: each SpawnStep call fills the free length it is given with
 * guillotines at random x, each followed half a line later by a coin or boost. Initialize resets
 * the lead-in gap, the remaining length and the count shared by every instance.
 */
using UnityEngine;
using Telretor.Managers;
using Telretor.Application.Generators;
using Telretor.Application.Entities;

namespace Telretor.Application.Patterns
{
    public class GuillotinePattern : Telretor.Application.Entities.Pattern
    {

        public GuillotinePattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
        {
           this.distanceBetweenLines = distanceBetweenLines;
           this.spaceToAndAfter = spaceToAndAfter;
           this.patternLength = patternLength;
            this.patternLengthLeft = patternLength;
            this.bridgePattern = bridgePattern;
        }

        public override void Initialize()
        { firstSpawn = true; patternLengthLeft = this.patternLength; count = 0; }

        public override bool SpawnStep(ref float currentZ, ref float spawnLength, bool lastSpawn = false)
        {
            // The first call waits until at least spaceToAndAfter is free, then adds that gap
            // before the first guillotine.
            if (firstSpawn && spawnLength < spaceToAndAfter)
                return false;

            if (firstSpawn)
            {
                firstSpawn = false;
                currentZ += spaceToAndAfter;
            }

            // Checked before each chunk; once the shared count reaches limit, no further chunk is
            // placed.
            if (count >= limit)
            { return false; }

            // When more is free than the pattern still needs, it fills the rest, returns the
            // leftover in spawnLength, adds a trailing gap and returns false. Otherwise it uses it
            // all and returns true; for example, 30 left with 20 free leaves 10.
            if (spawnLength > patternLengthLeft)
            {
                spawnLength = spawnLength - patternLengthLeft;
                float maxZ = currentZ + patternLengthLeft;
                SpawnCycle(ref currentZ, maxZ, lastSpawn);
                currentZ += spaceToAndAfter;
            }
            else
            {
                patternLengthLeft -= spawnLength;
                float maxZ = currentZ + spawnLength;
                SpawnCycle(ref currentZ, maxZ, lastSpawn);
                return true;
            }
            return false;
        }

        protected override void Clear()
        { }

        protected override void SpawnCycle(ref float currentZ, float maxZ, bool lastSpawn)
        {
            while (currentZ < maxZ)
            {
                var guillotine = PoolsManager.CreateElement<Guillotine>();
                guillotine.SetPosition(Random.Range(-5f, 5f), 23.8, currentZ);
                count++;
                // With distanceBetweenLines 10 from z 0: guillotine at 0, pickup at 5, next
                // guillotine at 10.
                currentZ += (distanceBetweenLines / 2);

                TableGenerator.SpawnCoinOrBoost(Random.Range(-5f, 5f), currentZ);

                currentZ += (distanceBetweenLines / 2);
            }
        }

        float distanceBetweenLines = 0;
        static int limit = 3;
        static int count = 0;
    }
}
