/*
 * Places trowel rows over a track segment, one trowel per row, with rows one distanceBetweenLines
 * apart and x alternating between 5 and -5. SpawnStep splits the spawn window against the
 * remaining pattern length. The static count is shared by all TrowelPattern instances and reset in
 * Initialize, while the side flag belongs to each instance.
 */
using Telretor;
using Telretor.Application.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
	public class TrowelPattern : Pattern
    {
        private float distanceBetweenLines;
		private static int count = 0;
		private static int limit = 6;
		/// <summary>
		/// Starts false, so the first row of a new instance goes to x 5; Initialize leaves it
		/// alone, so later runs continue the alternation.
		/// </summary>
		private bool leftSpawn;
		private float[] positions = {-5f, 5f};

        public TrowelPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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
			if (firstSpawn && spawnLength < spaceToAndAfter) return false;
			if (firstSpawn)
			{
				firstSpawn = false;
				currentZ += spaceToAndAfter;
			}

            // Checked only when a step starts.
            if (count > limit) return false;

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
			// Example: with distanceBetweenLines 4 from z 10 to maxZ 20, trowels land at z 10, 14
			// and 18 with x 5, -5 and 5, and currentZ ends at 22.
			while(currentZ < maxZ)
			{
				Trowel trowel = PoolsManager.CreateElement<Trowel>();
                float x = 0;
				if(leftSpawn)
				{
					x = -5;
				}
				else
				{
					x = 5;
				}
                trowel.SetPosition(x, 0, currentZ);


                currentZ += distanceBetweenLines;
                leftSpawn = !leftSpawn;
                count += 1;
            }
        }
	}
}
