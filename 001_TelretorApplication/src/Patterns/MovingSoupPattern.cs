/*
 * Fills a stretch of track with moving soup obstacles, one per distanceBetweenLines, with a coin
 * or boost halfway to the next row. Each soup starts on a random side at movingCarX and is given
 * the mirrored x as its point. SpawnStep spends the caller's length budget the same way on every
 * call: lead-in gap first, then rows until the span or the pattern runs out.
 */
using System;
using UnityEngine;
using Telretor.Application.Entities;
using Telretor.Managers;
using Telretor.Application.Managers;
using Telretor.Application.Generators;

namespace Telretor.Application.Patterns
{
    public class MovingSoupPattern : Pattern
    {
        float distanceBetweenLines;
        static int limit = 4;
        /// <summary>
        /// Shared by all MovingSoupPattern instances; once more than four rows exist, SpawnStep
        /// stops before spawning anything.
        /// </summary>
        static int count = 0;

        public MovingSoupPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern) 
        {
            this.distanceBetweenLines = distanceBetweenLines;
            this.spaceToAndAfter = spaceToAndAfter;
            patternLengthLeft = patternLength;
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
            if (firstSpawn && spawnLength < spaceToAndAfter)
            {
                return false;
            }
            else if (firstSpawn)
            {
                firstSpawn = false;
                currentZ += spaceToAndAfter;
            }
            if (count > limit)
                return false;
            // Example: patternLengthLeft 40 and spawnLength 25 take the else branch, leaving 15 of
            // pattern, filling 25 units of z and returning true so the caller keeps this pattern.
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
                SoupLeftRight soup = PoolsManager.CreateElement<SoupLeftRight>();
                // A coin flip picks the start side: x +movingCarX with point -movingCarX, or the
                // reverse; height comes from movingCarY either way.
                if (UnityEngine.Random.value > 0.5f)
                {
                    soup.SetPosition(SettingsManager.pattern.movingCarX, SettingsManager.pattern.movingCarY, currentZ);
                    soup.SetPoint(-SettingsManager.pattern.movingCarX);
                }
                else
                {
                    soup.SetPosition(-SettingsManager.pattern.movingCarX, SettingsManager.pattern.movingCarY, currentZ);
                    soup.SetPoint(SettingsManager.pattern.movingCarX);
                }
                currentZ += distanceBetweenLines / 2;

                    TableGenerator.SpawnCoinOrBoost(UnityEngine.Random.Range(-5, 5), currentZ);

          
                currentZ += distanceBetweenLines / 2;
                count++;
            }
        }
    }
}
