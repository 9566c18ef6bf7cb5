/*
 * Lays stones along z in chunks: each SpawnStep call fills the free length it is given with stones
 * at random x, with a coin or boost halfway between them unless it is the last spawn. Initialize
 * resets the gap flag, the remaining length and the shared count.
 */
using UnityEngine;
using Telretor.Managers;
using Telretor.Application.Generators;
using Telretor.Application.Entities;

namespace Telretor.Application.Patterns
{
    public class StonePattern : Telretor.Application.Entities.Pattern
    {

        public StonePattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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
            // before the first stone.
            if (firstSpawn && spawnLength < spaceToAndAfter)
                return false;

            if (firstSpawn)
            {
                firstSpawn = false;
                currentZ += spaceToAndAfter;
            }

            // Checked before each chunk rather than per stone, so once count reaches 5 no further
            // chunk is placed.
            if (count > 4)
            { return false; }

            // With more free length than needed, it fills the rest, returns the leftover and false
            // after a trailing gap. Otherwise it uses it all and returns true; for example, 40
            // left with 25 free leaves 15.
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
                var stone = PoolsManager.CreateElement<Stone>();
                // Integer Random.Range excludes 4, so x is -4 to 3.
                stone.SetPosition(Random.Range(-4, 4), 0, currentZ);
                currentZ += (distanceBetweenLines / 2);
                // On the last spawn the midpoint pickup is skipped, but the spacing between stones
                // stays the same.
                if (!lastSpawn)
                {
                    TableGenerator.SpawnCoinOrBoost(Random.Range(-5f, 5f), currentZ);
                }
                currentZ += (distanceBetweenLines / 2);
                count++;
            }
        }

        float distanceBetweenLines = 0;
        static int count = 0;
    }
}
