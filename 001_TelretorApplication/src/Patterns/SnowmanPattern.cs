/*
 * Sends snowman obstacles across the track, one per row, each starting at one edge with the
 * opposite edge as its point, and places three coins halfway between rows. SpawnStep adds the
 * leading gap on first use, caps the offered length at what the pattern has left, and passes the z
 * range to SpawnCycle. The static count is reset by Initialize and checked against a low limit
 * before each cycle. The edge x and the height come from SettingsManager.pattern.
 */
using Telretor.Application.Entities;
using Telretor.Application.Generators;
using Telretor.Application.Managers;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
    public class SnowmanPattern : Pattern
    {
        float distanceBetweenLines;
        static int count;
        /// <summary>
        /// Lower than in most patterns: no cycle starts once more than four rows exist.
        /// </summary>
        static int limit = 4;

        public SnowmanPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
        {
            this.distanceBetweenLines = distanceBetweenLines;
            this.spaceToAndAfter = spaceToAndAfter;
            this.patternLengthLeft = patternLength;
            this.patternLength = patternLength;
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

            // Example: an offer of 40 with 25 left drops spawnLength to 15. Rows fill 25 units,
            // then the trailing gap is added to currentZ.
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
                var snowman = PoolsManager.CreateElement<SnowmanLeftRight>();
                // A coin toss picks the starting side. The snowman starts at +movingCarX or
                // -movingCarX and SetPoint receives the opposite sign.
                if (UnityEngine.Random.value > .5f)
                {
                    snowman.SetPosition(SettingsManager.pattern.movingCarX, SettingsManager.pattern.movingCarY, currentZ);
                    snowman.SetPoint(- SettingsManager.pattern.movingCarX);
                }
                else
                {
                    snowman.SetPosition(-SettingsManager.pattern.movingCarX, SettingsManager.pattern.movingCarY, currentZ);
                    snowman.SetPoint(SettingsManager.pattern.movingCarX);
                }
                // Coins go in lanes -3, 0 and 3, halfway between rows.
                currentZ += distanceBetweenLines / 2;
                TableGenerator.SpawnCoin(-3, currentZ);
                TableGenerator.SpawnCoin(0, currentZ);
                TableGenerator.SpawnCoin(3, currentZ);
                currentZ += distanceBetweenLines / 2;               
                count++;
            }
        }
    }
}
