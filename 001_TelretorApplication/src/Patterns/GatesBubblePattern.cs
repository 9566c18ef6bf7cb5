/*
 * Alternates rows of bubble traps of type T with rows of gates along z, starting with a bubble row
 * after each Initialize. SpawnStep adds the leading gap on first use, then caps the offered length
 * at patternLengthLeft and passes the range to SpawnCycle. It stops once count reaches limit or
 * patternLengthLeft falls below zero. SpawnCycle takes any overshoot past its z limit off
 * patternLengthLeft. Clear draws a new patternLength, which takes effect at the next Initialize.
 * count is static and shared per closed type T.
 */
using System.Collections.Generic;
using System.Linq;
using Telretor.Application.Entities;
using Telretor.Application.Generators;
using Telretor.Application.Managers;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
    public class GatesBubblePattern<T> : Pattern where T : Trap
    {
        float distanceBetweenLines;
        /// <summary>
        /// The three lanes a bubble row can use. Each lane is used at most once per row.
        /// </summary>
        float[] bubblePosition = new float[] { -4.5f, 0, 4.5f };

        static int count;
        static int limit = 6;
        PatternManager.Location location;
        /// <summary>
        /// True when the next row is a bubble row. SelectTurn flips it after every row.
        /// </summary>
        bool bubbleTurn;

        public GatesBubblePattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, PatternManager.Location location, bool bridgePattern)
        {
            this.distanceBetweenLines = distanceBetweenLines;
            this.spaceToAndAfter = spaceToAndAfter;
            this.patternLengthLeft = patternLength;
            this.patternLength = patternLength;
            this.location = location;
            this.bridgePattern = bridgePattern;
        }

        public override void Initialize()
        {
            firstSpawn = true;
            patternLengthLeft = patternLength;
            bubbleTurn = true;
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

            // Here the check is >=, so no new cycle starts once six rows exist.
            if (count >= limit)
            {
                return false;
            }

            // A negative value means an earlier overshoot has used up the length.
            if (patternLengthLeft < 0) return false;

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

        void SelectTurn()
        {
            bubbleTurn = !bubbleTurn;
        }

        protected override void Clear()
        {
            // The integer overload of Range excludes 90, so the new length is a whole number from
            // 60 to 89. Initialize copies it into patternLengthLeft.
            patternLength = UnityEngine.Random.Range(60, 90);
        }

        protected override void SpawnCycle(ref float currentZ, float maxZ, bool lastSpawn)
        {
            while (currentZ < maxZ)
            {
                if (bubbleTurn)
                {
                    var existingPositions = new List<float>();

                    // The bounds come from settings. Each bubble slot takes a distinct lane.
                    var bubbleCount = Math.Random(SettingsManager.pattern.bubleMinCount, SettingsManager.pattern.bubleMaxCount);
                    // This reads the static PatternManager.currentLocation, not the location
                    // field. In NEWYEAR, a fixed line of three coins replaces the bubbles.
                    if (PatternManager.currentLocation == PatternManager.Location.NEWYEAR)
                    {
                        TableGenerator.SpawnCoin(-3, currentZ);
                        TableGenerator.SpawnCoin(0, currentZ);
                        TableGenerator.SpawnCoin(3, currentZ);
                    }
                    else
                    {
                        for (int i = 0; i < bubbleCount; i++)
                        {
                            var pos = GetBubblePosition(existingPositions);
                            existingPositions.Add(pos);
                            // Each lane becomes a coin or boost when Math.Probably(45) passes, and
                            // a trap otherwise. Traps are nudged forward along z by Math.Random(0,
                            // 2).
                            if (Math.Probably(45))
                            {
                                TableGenerator.SpawnCoinOrBoost(pos, currentZ);
                            }
                            else
                            {
                                var bubble = PoolsManager.CreateElement<T>();
                                bubble.SetPosition(pos, 0, currentZ + Math.Random(0, 2));
                            }
                        }
                    }
                    currentZ += distanceBetweenLines;
                }
                else
                {
                    // A gates row has one Gates object at x 0 and nothing else.
                    var gates = PoolsManager.CreateElement<Gates>();
                    gates.SetPosition(0, 0, currentZ);
                    currentZ += distanceBetweenLines;
                }
                count++;
                SelectTurn();
            }
            // Same overshoot handling: the negative diff takes the overrun off
            // patternLengthLeft.
            if (currentZ > maxZ)
            {              
                var diff = maxZ - currentZ;
                patternLengthLeft += diff;
            }
        }

       float GetBubblePosition(List<float> existingPositions)
        {
            // Removes the lanes already used in this row, then picks one of the rest at random.
            // The list must leave at least one of the three lanes free.
            var poses = bubblePosition.ToList();
            poses = poses.Except(existingPositions).ToList();
            return poses[UnityEngine.Random.Range(0, poses.Count)];
        }
    }
}
