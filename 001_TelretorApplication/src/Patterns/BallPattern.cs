/*
 * Places one ball per step at a random whole x from -5 to 4, with spaceToAndAfter added to z both
 * before and after it. SpawnStep ignores spawnLength and always returns false. Initialize, Clear
 * and SpawnCycle do nothing.
 */
using Telretor.Application.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
    public class BallPattern : Pattern
    {
        public BallPattern(float spaceToAndAfter, float patternLength, bool bridgePattern)
        {
            this.spaceToAndAfter = spaceToAndAfter;
            this.patternLength = patternLength;
            this.bridgePattern = bridgePattern;
        }

        public override void Initialize()
        {
        }

        public override bool SpawnStep(ref float currentZ, ref float spawnLength, bool lastSpawn = false)
        {
            currentZ += spaceToAndAfter;
            var ball = PoolsManager.CreateElement<Ball>();
            ball.SetPosition(UnityEngine.Random.Range(-5, 5), 0, currentZ);
            currentZ += spaceToAndAfter;
            return false;
        }

        protected override void Clear()
        {
        }

        protected override void SpawnCycle(ref float currentZ, float maxZ, bool lastSpawn)
        {
        }
    }
}
