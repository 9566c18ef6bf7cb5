/*
 * Lays a line of gates at x 0 down the track with coins between them, advancing by
 * distanceBetweenLines per gate inside whatever span SpawnStep grants from the caller's length
 * budget. No end gates are placed after its rows. Clear rerolls patternLength, which only takes
 * effect when the next Initialize copies it into patternLengthLeft.
 */
using System;
using UnityEngine;
using Telretor.Application.Entities;
using Telretor.Application.Managers;
using Telretor.Managers;
using Telretor.Application.Generators;

namespace Telretor.Application.Patterns
{
    public class GatesPattern : Pattern
    {
        float distanceBetweenLines;
        /// <summary>
        /// Static, so count is shared by all GatesPattern instances and kept apart from other
        /// pattern classes' counts.
        /// </summary>
        static int limit = 4;
        static int count = 0;
        PatternManager.Location location;

        public GatesPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, PatternManager.Location location, bool bridgePattern) 
        {
            this.distanceBetweenLines = distanceBetweenLines;
            this.spaceToAndAfter = spaceToAndAfter;
            this.location = location;
            patternLengthLeft = patternLength;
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
            else if (firstSpawn)
            {
                firstSpawn = false;
                currentZ += spaceToAndAfter;
            }
            // A negative remaining length ends the pattern here before any row is placed.
            if (patternLengthLeft < 0)
                return false;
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
        protected override void SpawnCycle(ref float currentZ, float maxZ, bool lastSpawn)
        {

            while (currentZ < maxZ)
            {
                Gates gates = PoolsManager.CreateElement<Gates>();
                gates.SetPosition(0, 0, currentZ);
                currentZ += distanceBetweenLines / 2;
                

                // Reads the static PatternManager.currentLocation; in NEWYEAR each gate gets a row
                // of three coins at x -3, 0 and 3, otherwise one coin at a random whole x from -5
                // to 4.
                if(PatternManager.currentLocation == PatternManager.Location.NEWYEAR)
                {
                    TableGenerator.SpawnCoin(-3, currentZ);
                    TableGenerator.SpawnCoin(0, currentZ);
                    TableGenerator.SpawnCoin(3, currentZ);
                }
                else
                    TableGenerator.SpawnCoin((UnityEngine.Random.Range(-5, 5)), currentZ);
                
                currentZ += distanceBetweenLines / 2;
                count++;
            }
        }

        protected override void Clear()
        {
            // Integer Range excludes 90, so the new length is a whole number from 60 to 89.
            patternLength = UnityEngine.Random.Range(60, 90);
        }
        
    }
}
