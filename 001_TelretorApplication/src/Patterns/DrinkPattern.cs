/*
 * Lays rows of up to three cocktail obstacles, two units apart around a random x, with a chance of
 * a coin or boost halfway to the next row. SpawnStep adds the leading gap on first use, caps the
 * offered length at what the pattern has left, and passes the z range to SpawnCycle. Once rows
 * reach the limit, SpawnCycle hands the positions to SpawnEndGates. The static row count is shared
 * by all instances and reset by Initialize.
 */
using Telretor.Application.Entities;
using Telretor.Application.Generators;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
    public class DrinkPattern : Pattern
    {
        float distanceBetweenLines;
        /// <summary>
        /// SpawnStep checks this against limit only before a cycle starts, so a long cycle can run
        /// past it.
        /// </summary>
        static int count;
        static int limit = 6;

        public DrinkPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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
                var cocktailCenter = PoolsManager.CreateElement<Coctail>();
                var cocktailLeft = PoolsManager.CreateElement<Coctail>();
                var cocktailRight = PoolsManager.CreateElement<Coctail>();
                // The integer overload of Range gives a whole x from -5 to 4, so the trio spans x
                // from -7 to 6.
                var xPos = UnityEngine.Random.Range(-5, 5);
                cocktailCenter.SetPosition(xPos, 0, currentZ);
                cocktailLeft.SetPosition(xPos - 2f, 0, currentZ);
                cocktailRight.SetPosition(xPos + 2, 0, currentZ);
                // The array holds all three cocktails so that one can be picked at random for
                // removal.
                var cocktails = new Coctail[3] { cocktailCenter, cocktailLeft, cocktailRight };

                // Each Math.Probably(50) check can remove one cocktail. The second draw may pick
                // the same index as the first.
                if (Math.Probably(50))
                {
                    cocktails[UnityEngine.Random.Range(0, cocktails.Length)].Destroy();
                }
                if (Math.Probably(50))
                {
                    cocktails[UnityEngine.Random.Range(0, cocktails.Length)].Destroy();
                }

                currentZ += distanceBetweenLines / 2;
                // The coin or boost is placed only when Math.Probably(75) passes, and sits halfway
                // between rows.
                if (Math.Probably(75))
                {
                    TableGenerator.SpawnCoinOrBoost(UnityEngine.Random.Range(-5, 5), currentZ);
                }
                currentZ += distanceBetweenLines / 2;
                count++;
            }
            // After the loop, currentZ is at or past maxZ. Both are passed by reference to
            // SpawnEndGates.
            SpawnEndGates(ref currentZ, ref maxZ, lastSpawn);
        }
    }
}
