/*
 * Places lollipop rows over a track segment. SpawnStep splits the window, and SpawnCycle places
 * one lollipop per row at a random integer x from -5 to 4, plus a line of three coins halfway to
 * the next row. The static count is shared by all instances and reset in Initialize.
 */
using Telretor;
using Telretor.Application.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
	public class LollipopPattern : Pattern
    {
		private static int count = 0;
		private static int limit = 6;
		private float distanceBetweenLines;

        public LollipopPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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

            // Uses >= here, so a step starts only while fewer than limit rows have been counted.
            if (count >= limit) return false;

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
				Lollipop lollipop = PoolsManager.CreateElement<Lollipop>();


				// Raised to 0.36 on y, unlike the ground-level traps in the other patterns.
				lollipop.SetPosition(new Vector3(Random.Range(-5, 5), 0.36f, currentZ));
				lollipop.SetRotationY(Random.Range(0, -360));

                // Half-line steps put the coin line at x -3, 0 and 3 midway between lollipops,
                // while each row still advances a full distanceBetweenLines.
                currentZ += distanceBetweenLines / 2.0f;
                Generators.TableGenerator.SpawnCoin(-3, currentZ);
                Generators.TableGenerator.SpawnCoin(0, currentZ);
                Generators.TableGenerator.SpawnCoin(3, currentZ);
                currentZ += distanceBetweenLines / 2.0f;
                count += 1;
            }
        }
	}
}
