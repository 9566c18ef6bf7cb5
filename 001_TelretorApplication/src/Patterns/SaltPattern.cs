/*
 * Places rows of salt over a track segment, one or two per row in distinct lanes out of three,
 * with rows one distanceBetweenLines apart. SpawnEndGates runs once the range is filled. SpawnStep
 * splits the spawn window against the remaining pattern length. The static count and lane table
 * are shared by all SaltPattern instances, and Initialize resets count.
 */
using Telretor;
using Telretor.Application.Entities;
using Telretor.Managers;
using System.Collections.Generic;
using UnityEngine;

namespace Telretor.Application.Patterns
{
	public class SaltPattern : Pattern
	{
		private static int count = 0;
		private static int limit = 6;
		private static float[] positions = { -6.5f, 0, 6.5f };


		private float distanceBetweenLines;

		public SaltPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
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

			// Checked only when a step starts, not inside SpawnCycle.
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
				// The integer Random.Range excludes the max, so amount is 1 or 2, which always
				// leaves at least one of the three lanes free for GetPosition.
				int amount = Random.Range(1, 3);
				// Created for each row, so lanes used in the previous row are free again.
				List<float> usedPositions = new List<float>();
				for(int i = 0; i < amount; i++)
                {
					Salt salt = PoolsManager.CreateElement<Salt>();
					// Example: if the first salt takes lane 0, the second redraws until -6.5 or
					// 6.5 comes up.
					salt.SetPosition(GetPosition(ref usedPositions), 0, currentZ);
				}

				currentZ += distanceBetweenLines;
				count += 1;
			}
			SpawnEndGates(ref currentZ, ref maxZ, lastSpawn);
		}

		/// <summary>
		/// Redraws until it finds a lane not in usedPositions, then records it; this needs a free
		/// lane to be left, or it never returns.
		/// </summary>
		private static float GetPosition(ref List<float> usedPositions)
		{
			float result = 0;
			while (true)
			{
				result = positions[Random.Range(0, positions.Length)];
				if (usedPositions.IndexOf(result) < 0)
				{
					usedPositions.Add(result);
					break;
				}
			}
			return result;
		}
	}
}
