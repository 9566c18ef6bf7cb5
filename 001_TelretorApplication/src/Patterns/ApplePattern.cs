/*
 * Places rows of apples across a track segment. SpawnStep splits the given spawn window against
 * the length the pattern still needs, and SpawnCycle fills the resulting z range with rows one
 * distanceBetweenLines apart. Each row holds one apple in one of four lanes, sometimes with a
 * second apple or a coin-or-boost in another lane. The row counter is static, so all ApplePattern
 * instances share it, and Initialize resets it along with the leading-gap flag and the remaining
 * length.
 */
using Telretor;
using Telretor.Application.Entities;
using Telretor.Managers;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Telretor.Application.Patterns
{
	public class ApplePattern : Pattern
    {
		/// <summary>
		/// Shared by all instances and checked only when SpawnStep begins, so a single SpawnCycle
		/// call can add rows past limit.
		/// </summary>
		private static int count = 0;
		private static int limit = 6;
		private float distanceBetweenLines;
		private float[] positions = { -6.6f, -2.15f, 2.15f, 6.6f};

        public ApplePattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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
			// A first call whose window cannot hold the leading gap does nothing and returns
			// false, leaving currentZ and spawnLength unchanged.
			if (firstSpawn && spawnLength < spaceToAndAfter) return false;
			if (firstSpawn)
			{
				firstSpawn = false;
				currentZ += spaceToAndAfter;
			}

            if (count > limit) return false;

			// Example: with patternLength 30 and windows of 20, the first call leaves 10, fills 20
			// units and returns true. The second call fills the last 10, adds the trailing gap and
			// returns false with 10 of the window left.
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
                // A fresh copy is made for each row, so all four lanes are open again; removing
                // the chosen lane keeps the second item off the first apple.
                List<float> freePositions = new List<float>(positions);
                float randomX = freePositions[Random.Range(0, freePositions.Count)];
				Apple apple = PoolsManager.CreateElement<Apple>();
				apple.SetPosition(randomX, 0, currentZ);
				freePositions.Remove(randomX);
                // When Math.Probably(50) holds, a second apple goes into one of the three other
                // lanes; otherwise a coin or boost may go there. Either way a row holds at most
                // two items.
                if (Math.Probably(50))
                {
                    randomX = freePositions[Random.Range(0, freePositions.Count)];
                    apple = PoolsManager.CreateElement<Apple>();
                    apple.SetPosition(randomX, 0, currentZ);
                }
                else if (Math.Probably(50))
                {
                    randomX = freePositions[Random.Range(0, freePositions.Count)];
                    Generators.TableGenerator.SpawnCoinOrBoost(randomX, currentZ);
                }

                count += 1;
                // currentZ can end up to one line beyond maxZ, and SpawnStep adds its trailing gap
                // from there.
                currentZ += distanceBetweenLines;
            }
        }
	}
}
