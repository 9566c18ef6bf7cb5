/*
 * Places one toy car ringed by four coins as a one-shot pattern. SpawnStep adds spaceToAndAfter,
 * places the car, adds the gap again and returns false. spawnLength, patternLength and SpawnCycle
 * play no part, and Initialize has no state to reset.
 */
using Telretor;
using Telretor.Application.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
    public class ToyCarsPattern : Pattern
    {
        public ToyCarsPattern(float spaceToAndAfter, float patternLength, bool bridgePattern)
        {
            this.spaceToAndAfter = spaceToAndAfter;
            this.patternLength = patternLength;
            this.patternLengthLeft = patternLength;
            this.bridgePattern = bridgePattern;
        }

        public override void Initialize()
        {
            
        }

        public override bool SpawnStep(ref float currentZ, ref float spawnLength, bool lastSpawn = false)
        {
            currentZ += spaceToAndAfter;

            // The half-width comes from settings, so the car's x lies between -carXLimit and
            // carXLimit.
            float width = Application.Managers.SettingsManager.pattern.carXLimit;
            float randomX = Math.Random(-width, width);
            TrapCar trapCar = PoolsManager.CreateElement<TrapCar>();
            trapCar.SetPosition(randomX, 0, currentZ);
            trapCar.SetRotationY(Math.Random(0, 360));
            SpawnCoins(randomX, currentZ);

            currentZ += spaceToAndAfter;
            return false;
        }

        /// <summary>
        /// Puts four coins at height 1 in a plus shape, one unit ahead of, behind, left of and
        /// right of (x, z).
        /// </summary>
        private void SpawnCoins(float x, float z)
        {
            Coin coin = PoolsManager.CreateElement<Coin>();
            Coin coin2 = PoolsManager.CreateElement<Coin>();
            Coin coin3 = PoolsManager.CreateElement<Coin>();
            Coin coin4 = PoolsManager.CreateElement<Coin>();


            Vector3 first = new Vector3(x, 1f, z + 1f);
            Vector3 second = new Vector3(x, 1f, z - 1f);
            Vector3 third = new Vector3(x - 1, 1f, z);
            Vector3 fourth = new Vector3(x + 1, 1f, z);

            coin.SetPosition(first);
            coin2.SetPosition(second);
            coin3.SetPosition(third);
            coin4.SetPosition(fourth);
        }

        protected override void Clear()
        {

        }

        protected override void SpawnCycle(ref float currentZ, float maxZ, bool lastSpawn)
        {

        }
    }
}
