/*
 * Places one tools item per distanceBetweenLines over a track segment, each at a random integer x
 * from -5 to 4 with a random y rotation and no pickups. SpawnStep splits the spawn window against
 * the remaining pattern length. The static count, shared by all ToolsPattern instances, is reset
 * in Initialize.
 */
using Telretor;
using Telretor.Application.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
	public class ToolsPattern : Pattern
    {
		private static int count = 0;
		private static int limit = 6;
		private float distanceBetweenLines;

        public ToolsPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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

            // With >=, no new step starts once limit rows exist, though a single SpawnCycle can
            // still run past it.
            if (count >= limit) return false;

			// Example: with a window of 20 and 15 left, it fills 15, adds the trailing gap and
			// returns false, leaving spawnLength at 5.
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
			while(currentZ < maxZ)
			{
				Tools tools = PoolsManager.CreateElement<Tools>();


				tools.SetPosition(new Vector3(Random.Range(-5, 5), 0, currentZ));
				tools.SetRotationY(Random.Range(0, -360));

                currentZ += distanceBetweenLines;
                count += 1;
            }
        }
	}
}
