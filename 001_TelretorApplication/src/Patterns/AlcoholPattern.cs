/*
 * Fills a stretch of track along z with rows of alcohol obstacles, one row at a time, leaving one
 * of five lanes open in each row and putting a coin or boost between rows. A caller runs
 * Initialize, then offers lengths of track to SpawnStep. On first use SpawnStep adds the leading
 * gap, then caps the offer at what the pattern has left and passes the resulting z range to
 * SpawnCycle. The static row count is shared by every AlcoholPattern and is reset by Initialize.
 */
using Telretor.Application.Entities;
using Telretor.Application.Generators;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
    public class AlcoholPattern : Pattern
    {
        float distanceBetweenLines;
        /// <summary>
        /// SpawnStep compares this against limit only before it starts a cycle, so a single cycle
        /// can place more rows than limit allows.
        /// </summary>
        static int count;
        /// <summary>
        /// Lane x positions. SpawnCycle fills every lane but one in each row.
        /// </summary>
        float[] positions = new float[] { -7.5f, -3.7f, 0f, 3.7f, 7.5f };
        static int limit = 6;

        public AlcoholPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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
            // A first offer shorter than the leading gap is turned down without moving currentZ or
            // spawnLength.
            if (firstSpawn && spawnLength < spaceToAndAfter)
            {
                return false;
            }

            if (firstSpawn)
            {
                firstSpawn = false;
                // The leading gap moves currentZ but is not taken from spawnLength.
                currentZ += spaceToAndAfter;
            }

            if (count > limit)
            {
                return false;
            }

            // A longer offer consumes what is left, adds the trailing gap and returns false. A
            // shorter offer is used up and returns true.
            if (spawnLength > patternLengthLeft)
            {
                // Example: currentZ 100 after the gap, spawnLength 50, patternLengthLeft 30.
                // spawnLength drops to 20, rows fill z 100 to 130, and the trailing gap follows.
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
                // The drawn lane is left empty.
                var random = UnityEngine.Random.Range(0, positions.Length);
                for (int i = 0; i < positions.Length; i++)
                {
                    if (i == random) continue;

                    var alcohol = PoolsManager.CreateElement<Alcohol>();
                    alcohol.SetPosition(positions[i], 0, currentZ);
                }
                count++;
                currentZ += distanceBetweenLines / 2;
                // The integer overload of Range excludes its upper bound, so x is a whole number
                // from -5 to 4.
                TableGenerator.SpawnCoinOrBoost(UnityEngine.Random.Range(-5, 5), currentZ);
                currentZ += distanceBetweenLines / 2;
            }
            SpawnEndGates(ref currentZ, ref maxZ, lastSpawn);
        }
    }
}
