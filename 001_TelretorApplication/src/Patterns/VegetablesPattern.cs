/*
 * Lays rows that hold either a single vegetable or one or two carrots in fixed lanes, with a coin
 * or boost halfway to the next row. SpawnStep adds the leading gap on first use, caps the offered
 * length at what the pattern has left, and passes the z range to SpawnCycle. SpawnCycle then calls
 * SpawnEndGates with its final positions. The static count is reset by Initialize and checked
 * against limit before each cycle.
 */
using Telretor.Application.Entities;
using Telretor.Application.Generators;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
    public class VegetablesPattern : Pattern
    {
        static int count;
        float distanceBetweenLines;
        /// <summary>
        /// Carrot lanes. Vegetables ignore these lanes and use a random whole x.
        /// </summary>
        float[] positions = new float[] { -6.4f, 0f, 6.4f };
        static int limit = 6;

        public VegetablesPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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
                // About half the rows get one Vegetable at a whole x from -5 to 4. The rest get
                // carrots.
                if (UnityEngine.Random.value > .5f)
                {
                    var vegetable = PoolsManager.CreateElement<Vegetable>();
                    vegetable.SetPosition(UnityEngine.Random.Range(-5, 5), 0, currentZ);
                }
                else
                {
                    var carrot = PoolsManager.CreateElement<Carrot>();
                    var pos1 = positions[UnityEngine.Random.Range(0, positions.Length)];
                    carrot.SetPosition(pos1, UnityEngine.Random.Range(2, 3), currentZ);

                    // The second lane is drawn independently. A carrot is added only if this lane
                    // differs from the first, so a carrot row holds one or two carrots.
                    var pos2 = positions[UnityEngine.Random.Range(0, positions.Length)];
                    if (pos2 != pos1)
                    {
                        carrot = PoolsManager.CreateElement<Carrot>();
                        carrot.SetPosition(pos2, UnityEngine.Random.Range(2, 3), currentZ);
                    }
                }
                currentZ += distanceBetweenLines / 2;
                // The integer overload of Range gives the coin or boost a whole x from -5 to 4.
                TableGenerator.SpawnCoinOrBoost(UnityEngine.Random.Range(-5, 5), currentZ);
                currentZ += distanceBetweenLines / 2;
                count++;

            }
            // After the loop, currentZ is at or past maxZ. Both go to SpawnEndGates by reference.
            SpawnEndGates(ref currentZ, ref maxZ, lastSpawn);
        }
    }
}
