/*
 * Places knife rows over a track segment through the shared window-splitting SpawnStep, with rows
 * one distanceBetweenLines apart. Rows alternate between a single knife near the centre and a
 * mirrored pair further out, the pair sometimes with a coin trail down the middle. The alternation
 * flag belongs to each instance and Initialize leaves it alone, so a new run continues with
 * whichever form came next. The row count is static and reset in Initialize.
 */
using Telretor;
using Telretor.Application.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
	public class KnifePattern : Pattern
    {
		private static int count = 0;
		private static int limit = 6;
		/// <summary>
		/// Flipped after every row and never reset by Initialize.
		/// </summary>
		private bool horizontal;
		private float distanceBetweenLines;

        public KnifePattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
		{
			this.distanceBetweenLines = distanceBetweenLines;
			this.spaceToAndAfter = spaceToAndAfter;
			this.patternLengthLeft = patternLength;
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
			if (firstSpawn && spawnLength < spaceToAndAfter) return false;
			if (firstSpawn)
			{
				firstSpawn = false;
				currentZ += spaceToAndAfter;
			}

            if (count > limit) return false;

			// When the window exceeds what remains, only the remainder is filled, the trailing gap
			// is added and false reports the pattern finished. Otherwise the whole window is used
			// and true asks for more.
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
				if(horizontal)
				{
					// Float Random.Range is inclusive, so x ends up anywhere from -3 to 3 after
					// the coin-flip negation.
					float X = Random.Range(0f, 3f);
					if(Random.value > 0.5f)
					{
						X = -X;
					}

					Knife knife = PoolsManager.CreateElement<Knife>();
                    knife.SetPosition(X, 0, currentZ);
					knife.SetRotationY(0);
                }
                else
                {
					// The pair sits at plus and minus X1, with X1 from 2.5 to 5, so the gap
					// between the two knives is 5 to 10 units wide.
					float X1 = Random.Range(2.5f, 5f);
					float X2 = -X1;
					Knife knife1 = PoolsManager.CreateElement<Knife>();
					knife1.SetPosition(X1, 0, currentZ);
					knife1.SetRotationY(0);
					knife1.SetRotationY(90);
					Knife knife2 = PoolsManager.CreateElement<Knife>();
					knife2.SetPosition(X2, 0, currentZ);
					knife2.SetRotationY(0);
					knife2.SetRotationY(90);


					float coinZ = currentZ;
					if (Math.Probably(50))
                    {
                        // Places coins at x 0 and height 1, at currentZ, +2 and +4; the trail
                        // reaches into the next row when distanceBetweenLines is under 4.
                        for (int i = 0; i < 3; i++)
                        {
							Coin coin = PoolsManager.CreateElement<Coin>();
							coin.SetPosition(0, 1, coinZ);
							coinZ += 2f;
                        }
                    }
                }


                count += 1;
				horizontal = !horizontal;
                currentZ += distanceBetweenLines;
            }
        }
	}
}
