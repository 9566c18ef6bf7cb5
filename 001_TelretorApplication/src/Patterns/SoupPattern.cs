/*
 * Places static soup obstacles at random rotations along the track, one row per
 * distanceBetweenLines with a coin or boost between rows, then calls SpawnEndGates after each
 * cycle. SpawnStep splits the caller's length budget against the pattern's remaining length. It
 * adds the lead-in gap once per Initialize and the trailing gap when the pattern finishes.
 */
using System;
using UnityEngine;
using Telretor.Application.Entities;
using Telretor.Managers;
using Telretor.Application.Managers;
using Telretor.Application.Generators;

namespace Telretor.Application.Patterns
{
    public class SoupPattern : Pattern
    {
        float distanceBetweenLines;
        /// <summary>
        /// With the static limit of 6, SpawnStep keeps starting cycles until at least seven rows
        /// have been placed; count is shared across all SoupPattern instances.
        /// </summary>
        static int limit = 6;
        static int count = 0;

        public SoupPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern) 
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
            // Without room for the lead-in gap nothing moves and false is returned, so the caller
            // must offer a longer budget.
            if (firstSpawn && spawnLength < spaceToAndAfter)
            {
                return false;
            }
            else if (firstSpawn)
            {
                firstSpawn = false;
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
                // Half the rows get a pair: float Random.Range includes both ends, so one soup
                // lands in -6..-2.5 and one in 2.5..6, keeping the middle five units of that row
                // clear.
                if(UnityEngine.Random.value > 0.5f)
                {
                    
                    Soup soupLeft = PoolsManager.CreateElement<Soup>();
                    soupLeft.SetRotationY(UnityEngine.Random.Range(0.0f, 360.0f));
                    soupLeft.SetPosition(UnityEngine.Random.Range(-6f, -2.5f), 0, currentZ);
                    Soup soupRight = PoolsManager.CreateElement<Soup>();
                    soupRight.SetRotationY(UnityEngine.Random.Range(0.0f, 360.0f));
                    soupRight.SetPosition(UnityEngine.Random.Range(2.5f, 6f), 0, currentZ);
                   

                }
                else
                {
                    
                    // Otherwise a single soup may land anywhere from -6 to 6, centre included.
                    Soup soup = PoolsManager.CreateElement<Soup>();
                    soup.SetRotationY(UnityEngine.Random.Range(0.0f, 360.0f));
                    soup.SetPosition(UnityEngine.Random.Range(-6f, 6f), 0, currentZ);

                }
                currentZ += distanceBetweenLines / 2;


                    TableGenerator.SpawnCoinOrBoost(UnityEngine.Random.Range(-5, 5), currentZ);
                currentZ += distanceBetweenLines / 2;
                count++;
            }
            // Called after every cycle, whether or not this is the caller's last spawn; lastSpawn
            // is forwarded unchanged.
            SpawnEndGates(ref currentZ, ref maxZ, lastSpawn);
        }
    }
}
