/*
 * Places saw rows over a track segment using the shared window-splitting SpawnStep. Each row is
 * either a pair of saws on opposite sides facing each other or a single saw turned according to
 * its side. A coin or boost follows halfway to the next row, and SpawnEndGates runs after the
 * rows. count is static, shared by all SawPattern instances and reset in Initialize.
 */
using Telretor;
using Telretor.Application.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
	public class SawPattern : Pattern
    {
		private static int count = 0;
		private static int limit = 6;
		private float distanceBetweenLines;

        public SawPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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

				if(Random.value > 0.5f)
				{
					Saw saw1 = PoolsManager.CreateElement<Saw>();
					Saw saw2 = PoolsManager.CreateElement<Saw>();
					// Integer ranges exclude the max, so the left saw lands at -6 to -3 and the
					// right at 2 to 5, turned 0 and 180 degrees.
					Vector3 first = new Vector3(Random.Range(-6, -2), 0f, currentZ);
                    Vector3 second = new Vector3(Random.Range(2, 6), 0f, currentZ);
					saw1.SetPosition(first);
					saw2.SetPosition(second);
					saw1.SetRotationY(0);
					saw2.SetRotationY(180);
                }
                else
                {
					Saw saw = PoolsManager.CreateElement<Saw>();
					// An integer draw of -6 to 5; positive x gets 180 degrees and zero or negative
					// gets 0, so x 0 counts as the left side.
					float betweenWall = Random.Range(-6, 6);
					saw.SetPosition(betweenWall, 0, currentZ);
					if(betweenWall > 0)
						saw.SetRotationY(180);
					else saw.SetRotationY(0);
				}
                count += 1;

                // The pickup x is an integer from -5 to 4.
                currentZ += distanceBetweenLines / 2;
				Generators.TableGenerator.SpawnCoinOrBoost(Random.Range(-5, 5), currentZ);
                currentZ += distanceBetweenLines / 2;
            }
			// Receives currentZ after the last row, which may be up to one line past maxZ.
			SpawnEndGates(ref currentZ, ref maxZ, lastSpawn);
        }
	}
}
