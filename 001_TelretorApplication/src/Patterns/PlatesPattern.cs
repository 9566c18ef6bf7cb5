/*
 * Places rows of mixed traps over a track segment. For each row, SpawnCycle picks a plate, knife
 * or bottle at random, places it at a random x, then puts a coin halfway to the next row.
 * SpawnStep splits the spawn window against the remaining pattern length, as the other
 * length-based patterns do. On the last spawn, SpawnCycle leaves an extra half line of space after
 * the rows. The static count is shared by all PlatesPattern instances and reset in Initialize.
 */
using Telretor;
using Telretor.Application.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
	public class PlatesPattern : Pattern
    {
        private static int count = 0;
        private static int limit = 6;
        private float distanceBetweenLines;

		private enum TypeTrap
        {
			PLATE,
			KNIFE,
			BOTTLE
        }

		/// <summary>
		/// Draws uniformly from every member of TypeTrap, giving each of the three a one-in-three
		/// chance; a new enum member joins the draw with no other change.
		/// </summary>
		private static TypeTrap GetRandomType()
        {
			TypeTrap[] types = (TypeTrap[])System.Enum.GetValues(typeof(TypeTrap));
			return types[Random.Range(0, types.Length)];
        }

        public PlatesPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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

            // Tested once per step, so a single SpawnCycle may carry count past limit.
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
            while (currentZ < maxZ)
            {
				switch (GetRandomType())
				{
					case TypeTrap.PLATE:
						// Plate rows advance one extra unit before placing, so they are one unit
						// longer than knife or bottle rows.
						currentZ += 1f;

						float plateX = Random.Range(-3.5f, 3.5f);
						Plate plate = PoolsManager.CreateElement<Plate>();
						plate.SetPosition(plateX, 0, currentZ);
						break;
					case TypeTrap.BOTTLE:
						// Bottles use the wider -5 to 5 range, while plates and knives use -3.5 to
						// 3.5.
						float bottleX = Random.Range(-5f, 5f);
						Bottle bottle = PoolsManager.CreateElement<Bottle>();
						bottle.SetPosition(bottleX, 0, currentZ);
						break;
					case TypeTrap.KNIFE:
						float knifeX = Random.Range(-3.5f, 3.5f);
						Knife knife = PoolsManager.CreateElement<Knife>();
						knife.SetPosition(knifeX, 0, currentZ);
						knife.SetRotationY(0);
						break;
				}

                currentZ += distanceBetweenLines / 2;
                // The integer overload excludes the max, so the coin x is -6 to 5.
                Generators.TableGenerator.SpawnCoin(Random.Range(-6, 6), currentZ);
                currentZ += distanceBetweenLines / 2;
                count += 1;
            }
            // Pads half a line after the final row, only when this is the last spawn.
            if (lastSpawn)
            {
                if (currentZ < maxZ)
                {
                    currentZ = maxZ;
                }
                currentZ += distanceBetweenLines / 2;
            }
        }
    }
}
