/*
 * Builds rows of bubble traps of type T and fills the free lanes with coins or boosts. Rows
 * alternate between two traps on the outer lanes and one trap in the center. SpawnStep adds the
 * leading gap on first use, caps the offered length at what the pattern has left, and lets
 * SpawnCycle place rows up to a z limit. SpawnCycle charges any overshoot past that limit to
 * patternLengthLeft, which can push it below zero and end the pattern. count is static, so all
 * instances with the same T share it.
 */
using Telretor.Application.Entities;
using Telretor.Application.Generators;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
    public class BubbleCoinPattern<T> : Pattern where T : Trap
    {
        float distanceBetweenLines;
        /// <summary>
        /// The three lanes: outer traps go in indexes 0 and 2, and a single trap goes in index 1.
        /// </summary>
        float[] positions = new float[] { -4.5f, 0, 4.5f };
        static int count;
        bool doubleBubble;
        static int limit = 6;

        public BubbleCoinPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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
            // The first kind of row is chosen at random. SpawnCycle flips it after every row.
            doubleBubble = UnityEngine.Random.value > .5f;
            patternLengthLeft = patternLength;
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

            // Example: 30 left and an offer of 25 leave 5, with a limit 25 ahead. Rows 8 apart
            // land at 0, 8, 16 and 24 and stop at 32. The overshoot of 7 brings patternLengthLeft
            // to -2, so the next call returns here.
            if (patternLengthLeft < 0) return false;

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

        protected override void SpawnCycle(ref float currentZ, float maxZ, bool lastSpawn)
        {
            
            while (currentZ < maxZ)
            {
                if (doubleBubble)
                {
                    var bubble1 = PoolsManager.CreateElement<T>();
                    var bubble2 = PoolsManager.CreateElement<T>();
                    // Each trap gets its own z jitter from Math.Random(-1f, 1f) around the row
                    // line. Coins stay on the line.
                    bubble1.SetPosition(positions[0], 0, currentZ + Math.Random(-1f, 1f));
                    bubble2.SetPosition(positions[2], 0, currentZ + Math.Random(-1f, 1f));

                    // A boost can appear only when more than 10 units remain before maxZ and this
                    // is not the last spawn. Otherwise a plain coin is placed.
                    if (maxZ - currentZ > 10 && !lastSpawn)
                    {
                        TableGenerator.SpawnCoinOrBoost(positions[1], currentZ);
                    }
                    else
                    {
                        TableGenerator.SpawnCoin(positions[1], currentZ);
                    }

                }
                else
                {
                    var bubble = PoolsManager.CreateElement<T>();
                    bubble.SetPosition(positions[1], 0, currentZ + Math.Random(-1f, 1f));

                    if (maxZ - currentZ > 10 && !lastSpawn)
                    {
                        TableGenerator.SpawnCoinOrBoost(positions[0], currentZ);
                        TableGenerator.SpawnCoinOrBoost(positions[2], currentZ);
                    }
                    else
                    {
                        TableGenerator.SpawnCoin(positions[0], currentZ);
                        TableGenerator.SpawnCoin(positions[2], currentZ);
                    }
                }
                // count rises once per row, whichever kind of row it was.
                count++;
                currentZ += distanceBetweenLines;

                doubleBubble = !doubleBubble;
            }

            // diff is negative here, so the overshoot is taken off. With maxZ 100 and currentZ
            // 104, patternLengthLeft shrinks by 4.
            if (currentZ > maxZ)
            {
                var diff = maxZ - currentZ;
                patternLengthLeft += diff;
            }
            

        }

        protected override void Clear()
        {
        }
    }
}
