/*
 * Places rows of drills over a track segment, using the same window-splitting SpawnStep as the
 * other length-based patterns and a SpawnCycle that fills the z range. Each row puts drills in
 * distinct lanes out of five, then a coin or boost half a line further on. SpawnEndGates runs once
 * the rows reach maxZ. The static count is shared by all DrillPattern instances and reset in
 * Initialize.
 */
using Telretor;
using Telretor.Application.Entities;
using Telretor.Managers;
using System.Collections.Generic;
using UnityEngine;

namespace Telretor.Application.Patterns
{
	public class DrillPattern : Pattern
    {
		private static int count = 0;
		private static int limit = 8;
		private float distanceBetweenLines;
		private float[] positions = { -6, -3, 0, 3, 6 };

        public DrillPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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

            // The cap is tested only when a step starts; rows added inside SpawnCycle are not
            // checked against it.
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
			while(currentZ < maxZ)
			{

				int amountDrills = Math.Random(1, 2);
                // Collects the lanes used in this row, so GetPosition never gives two drills the
                // same x.
                List<float> pos = new List<float>();
				for(int i = 0; i < amountDrills; i++)
				{
					Drill drill = PoolsManager.CreateElement<Drill>();
					// Unity's integer Random.Range excludes its maximum, so the drill height is -5
					// to -1.
					drill.SetPosition(new Vector3(GetPosition(ref pos), Random.Range(-5, 0), currentZ));
				}

                // The line is split in halves so the pickup sits midway between this row and the
                // next; its integer x range is -5 to 4.
                currentZ += distanceBetweenLines / 2;
				Generators.TableGenerator.SpawnCoinOrBoost(Random.Range(-5, 5), currentZ);
                currentZ += distanceBetweenLines / 2;
                count += 1;
            }
			// Receives the final currentZ, which can lie up to one line past maxZ.
			SpawnEndGates(ref currentZ, ref maxZ, lastSpawn);
        }

		private float GetPosition(ref List<float> pos)
		{
			float result = 0;
			// Redraws until a lane not in pos comes up; with five lanes, a free one remains as
			// long as a row uses fewer than five.
			while (true)
			{
				result = positions[Random.Range(0, positions.Length)];
				if (pos.IndexOf(result) < 0)
				{
					pos.Add(result);
					break;
				}
			}
			pos.Add(result);
			return result;
		}
	}
}
