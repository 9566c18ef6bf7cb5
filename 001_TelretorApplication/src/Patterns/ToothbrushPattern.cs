/*
 * Lines the track with toothbrush obstacles and plain coins, one toothbrush per
 * distanceBetweenLines with a coin at each midpoint, and calls SpawnEndGates after each cycle. The
 * caller drives it through Initialize and then repeated SpawnStep calls that consume a shared
 * length budget by ref.
 */
using System;
using UnityEngine;
using Telretor.Application.Entities;
using Telretor.Managers;
using Telretor.Application.Managers;
using Telretor.Application.Generators;

namespace Telretor.Application.Patterns
{
    public class ToothbrushPattern : Pattern
    {
        float distanceBetweenLines;
        /// <summary>
        /// The static count is shared by all ToothbrushPattern instances and zeroed by any of their
        /// Initialize calls; SpawnStep refuses once more than six rows exist.
        /// </summary>
        static int limit = 6;
        static int count = 0;

        public ToothbrushPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern) 
        {
            this.distanceBetweenLines = distanceBetweenLines;
            this.spaceToAndAfter = spaceToAndAfter;
            this.patternLength = patternLength;
            patternLengthLeft = patternLength;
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
            else if (firstSpawn)
            {
                firstSpawn = false;
                // The lead-in gap moves currentZ but is not taken from spawnLength, so a budget of
                // 30 with a gap of 10 still grants up to 30 units of rows after it.
                currentZ += spaceToAndAfter;
            }
            if (count > limit)
                return false;
            if (spawnLength > patternLengthLeft)
            {
                spawnLength -= patternLengthLeft;
                float maxZ = currentZ + patternLengthLeft;
                SpawnCycle(ref currentZ, maxZ, lastSpawn);
                currentZ += spaceToAndAfter;
            }
            else
            {
                // patternLengthLeft shrinks only on this branch; the other branch ends the pattern
                // without zeroing it.
                patternLengthLeft -= spawnLength;
                float maxZ = currentZ + spawnLength;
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
                Toothbrush toothbrush = PoolsManager.CreateElement<Toothbrush>();
                toothbrush.SetPosition(Math.Random(-7, 7, 2), 0, currentZ);
                currentZ += distanceBetweenLines / 2;

                    // Only coins are placed here, never boosts.
                    TableGenerator.SpawnCoin(Math.Random(-5, 5), currentZ);

              

                currentZ += distanceBetweenLines / 2;
                count++;
            }
            SpawnEndGates(ref currentZ, ref maxZ, lastSpawn);
        }
    }
}
