/*
 * Spawns moving cars across the track, one per distanceBetweenLines, with a coin or boost halfway
 * between cars. It has no static row counter, so only the pattern length and the caller's length
 * budget end it, and it places no end gates after its rows.
 */
using System;
using UnityEngine;
using Telretor.Application.Entities;
using Telretor.Managers;
using Telretor.Application.Managers;
using Telretor.Application.Generators;

namespace Telretor.Application.Patterns
{
    public class ToysMovingCarsPattern : Pattern
    {
        float distanceBetweenLines;

        public ToysMovingCarsPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
        {
            this.distanceBetweenLines = distanceBetweenLines;
            this.spaceToAndAfter = spaceToAndAfter;
            patternLengthLeft = patternLength;
            this.patternLength = patternLength;
            this.bridgePattern = bridgePattern;
        }
        /// <summary>
        /// Resets only firstSpawn and the remaining length, as this pattern keeps no row count.
        /// </summary>
        public override void Initialize()
        {
            firstSpawn = true;
            patternLengthLeft = patternLength;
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
            // Example: with patternLengthLeft 12 and spawnLength 18, spawnLength drops to 6, cars
            // fill up to currentZ+12, the trailing gap is added and false tells the caller to move
            // on.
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
                TrapLeftRightCar car = PoolsManager.CreateElement<TrapLeftRightCar>();
                // A car starting at +movingCarX gets point -movingCarX and rotation 180, and one
                // starting at -movingCarX gets point +movingCarX and rotation 0, so the facing
                // flips with the side.
                if (UnityEngine.Random.value > 0.5f)
                {
                    car.SetPosition(SettingsManager.pattern.movingCarX, SettingsManager.pattern.movingCarY, currentZ);
                    car.SetPoint(-SettingsManager.pattern.movingCarX);
                    car.SetRotationY(180);
                }
                else
                {
                    car.SetPosition(-SettingsManager.pattern.movingCarX, SettingsManager.pattern.movingCarY, currentZ);
                    car.SetPoint(SettingsManager.pattern.movingCarX);
                    car.SetRotationY(0);
                }
                currentZ += distanceBetweenLines / 2;

                    // Integer Random.Range excludes 5, so the pickup x is a whole number from -5
                    // to 4.
                    TableGenerator.SpawnCoinOrBoost(UnityEngine.Random.Range(-5, 5), currentZ);
                
                currentZ += distanceBetweenLines / 2;
            }
        }
    }
}
