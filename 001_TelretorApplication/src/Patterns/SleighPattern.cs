/*
 * Lays rows of deer obstacles along z, with a line of three coins halfway between rows. SpawnStep
 * adds the leading gap on first use, caps the offered length at what the pattern has left, and
 * passes the z range to SpawnCycle. The loop in SpawnCycle can step past maxZ by up to a full row
 * distance. The static count is shared by all instances, reset by Initialize, and checked against
 * limit before each cycle.
 */
using Telretor.Application.Entities;
using Telretor.Application.Generators;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
    public class SleighPattern : Pattern
    {
        float distanceBetweenLines;
        static int count;
        /// <summary>
        /// SpawnStep refuses to start a cycle once more than six rows exist.
        /// </summary>
        static int limit = 6;

        public SleighPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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
            // A first offer shorter than the leading gap is turned down without changing currentZ
            // or spawnLength.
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
                // For about half the rows, two deer are placed: one at x from -6 to -2.5 and one
                // at x from 2.5 to 6, so the center stays open. Other rows get one deer anywhere
                // from -6 to 6. The float overload of Range includes both ends.
                if (UnityEngine.Random.value > .5f)
                {
                    var deerLeft = PoolsManager.CreateElement<Deer>();
                    deerLeft.SetPosition(UnityEngine.Random.Range(-6f, -2.5f), 0, currentZ);

                    var deerRight = PoolsManager.CreateElement<Deer>();
                    deerRight.SetPosition(UnityEngine.Random.Range(2.5f, 6f), 0, currentZ);
                }
                else 
                {
                    var deer = PoolsManager.CreateElement<Deer>();
                    deer.SetPosition(UnityEngine.Random.Range(-6f, 6f), 0, currentZ);
                }
                // Coins go in lanes -3, 0 and 3, halfway between deer rows.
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
