/*
 * Places one tennis ball per row at a random x, with a coin or boost halfway to the next row.
 * SpawnStep adds the leading gap on first use, caps the offered length at what the pattern has
 * left, and passes the z range to SpawnCycle. The static count is reset by Initialize and checked
 * against limit before each cycle.
 */
using Telretor.Application.Entities;
using Telretor.Application.Generators;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
    public class TennisPattern : Pattern
    {
        float distanceBetweenLines;
        static int count;
        /// <summary>
        /// No cycle starts once more than six rows exist. A cycle already running is not cut short.
        /// </summary>
        static int limit = 6;

        public TennisPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
        {
            this.distanceBetweenLines = distanceBetweenLines;
            this.spaceToAndAfter = spaceToAndAfter;
            this.patternLength = patternLength;
            this.patternLengthLeft = patternLength;
            this.bridgePattern = bridgePattern;
        }

        public override void Initialize()
        {
            firstSpawn = true;
            patternLengthLeft = patternLength;
            count = 0;
        }

        public override bool SpawnStep(ref float currentZ, ref float spawnLength, bool lastSpawn = false)
        {
            if (firstSpawn && spawnLength < spaceToAndAfter)
            {
                return false;
            }

            if (firstSpawn)
            {
                firstSpawn = false;
                currentZ += spaceToAndAfter;
            }

            if (count > limit)
            {
                return false;
            }

            if (spawnLength > patternLengthLeft)
            {
                spawnLength -= patternLengthLeft;
                var maxZ = currentZ + patternLengthLeft;
                SpawnCycle(ref currentZ, maxZ, lastSpawn);

                currentZ += spaceToAndAfter;
            }
            else
            {
                patternLengthLeft -= spawnLength;
                var maxZ = currentZ + spawnLength;
                SpawnCycle(ref currentZ, maxZ, lastSpawn);
                return true;
            }
            return false;
        }


        protected override void Clear()
        {
        }

        protected override void SpawnCycle(ref float currentZ, float maxZ, bool lastSpawn)
        {
            while (currentZ < maxZ)
            {
                var ball = PoolsManager.CreateElement<TennisBall>();
                // The integer overload of Range gives a whole x from -6 to 5. The ball sits at
                // height 1.2.
                ball.SetPosition(UnityEngine.Random.Range(-6, 6), 1.2f, currentZ);

                currentZ += distanceBetweenLines / 2;
                // The float overload of Range includes both ends, so the coin x can be any value
                // from -5 to 5.
                TableGenerator.SpawnCoinOrBoost(UnityEngine.Random.Range(-5f, 5f), currentZ);
                currentZ += distanceBetweenLines / 2;
                count++;
            }
        }
    }
}
