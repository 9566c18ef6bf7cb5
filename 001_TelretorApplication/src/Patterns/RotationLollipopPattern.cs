/*
 * Places rows of rotating lollipops in distinct lanes, with a line of three coins halfway between
 * rows. SpawnStep adds the leading gap on first use, caps the offered length at what the pattern
 * has left, and passes the z range to SpawnCycle. SpawnCycle then calls SpawnEndGates with the
 * final positions. The static count is reset by Initialize, and SpawnStep starts no cycle once
 * count exceeds limit.
 */
using System.Collections.Generic;
using Telretor.Application.Entities;
using Telretor.Application.Generators;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
    public class RotationLollipopPattern : Pattern
    {
        static int count;
        float distanceBetweenLines;
        /// <summary>
        /// The three lanes. GetPosition picks among them.
        /// </summary>
        float[] positions = new float[] { -6f, 0f, 6f };
        /// <summary>
        /// A higher cap than most patterns: a new cycle is refused only when more than eight rows
        /// exist.
        /// </summary>
        static int limit = 8;

        public RotationLollipopPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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
                // Math.Random(1, 2) sets how many lanes this row uses. Each lane is drawn by
                // GetPosition so no lane repeats.
                int rand = Math.Random(1, 2);
                // Starts empty for every row, so lanes are distinct within a row but can repeat
                // between rows.
                var usedPositions = new List<float>();
                for (int i = 0; i < rand; i++)
                {
                    var lollipop = PoolsManager.CreateElement<LollipopRotator>();
                    lollipop.SetPosition(new Vector3(GetPosition(ref usedPositions), 0f, currentZ));
                }
                // The coins sit halfway between rows, in lanes -3, 0 and 3, independent of the
                // lollipop lanes.
                currentZ += distanceBetweenLines / 2;
                TableGenerator.SpawnCoin(-3, currentZ);
                TableGenerator.SpawnCoin(0, currentZ);
                TableGenerator.SpawnCoin(3, currentZ);
                currentZ += distanceBetweenLines / 2;               
                count++;

            }
            // Both currentZ and maxZ go to SpawnEndGates by reference after the last row.
            SpawnEndGates(ref currentZ, ref maxZ, lastSpawn);
        }

        /// <summary>
        /// Draws lanes at random until one is not yet in pos, records it in pos and returns it. The
        /// loop only ends when a free lane exists, so a row must not ask for more than three lanes.
        /// </summary>
        float GetPosition(ref List<float> pos)
        {
            float position;
            while (true)
            {
                position = positions[UnityEngine.Random.Range(0, positions.Length)];
                if (pos.IndexOf(position) < 0)
                {
                    pos.Add(position);
                    break;
                }
            }
            pos.Add(position);

            return position;
        }
    }
}
