/*
 * Places pooled level pieces (tables, bridges, coins and boosts) at positions the caller gives. It
 * keeps a small counter that turns every fourth coin-or-boost pick into a boost. Subscribe hooks
 * Reset, which empties the Table pool and zeroes that counter. CheckBridgeRevive swaps an active
 * bridge lying near the revive marker, or 10 units past it, for a table at the same z.
 */
using UnityEngine;

using Telretor.Managers;
using Telretor.Application.Entities;
using Telretor.Application.Managers;

namespace Telretor.Application.Generators
{
    public static class TableGenerator
    {
        public static void Initialize ()
        {
            Subscribe ();
        }

        public static void Subscribe ()
        {
            Events.Reset += OnReset;
            Events.Lose += OnLose;
        }

        /*****************
         * 
         * Events
         * 
        *****************/

        private static void OnReset ()
        {
            PoolsManager.GetPool <Table> ().Clear ();

            coinSpawned = 0;
        }

        private static void OnLose (int parameter)
        {

        }

        /// <summary>
        /// Tables always sit at x 0 and at the height from application settings; only z varies.
        /// </summary>
        public static void SpawnTable (float z)
        {
            var table = PoolsManager.CreateElement <Table> ();

            table.SetPosition (0d, SettingsManager.application.tableYPos, z);
        }

        public static void SpawnBridge (float x, float z, float scale)
        {
            var bridge = PoolsManager.CreateElement <Bridge> ();

            bridge.SetPosition (x, 0d, z);
            bridge.SetScaleX (scale);
        }

        public static void SpawnCoin (float x, float z)
        {
            var coin = PoolsManager.CreateElement <Coin> ();

            coin.SetPosition (x, 1d, z);
        }

        /// <summary>
        /// Skips the boost when it would land within 50 units of the level end: with a level
        /// distance of 500, z 460 gives 510 and nothing spawns.
        /// </summary>
        public static void SpawnBoost (float x, float z)
        { 
            if (z + 50 > LevelsManager.GetLevelDistance ()) return;

            var boost = PoolsManager.CreateElement <Boost> ();

            boost.SetPosition (x, 0d, z);
        }

        public static void SpawnCoinOrBoost (float x, float z)
        {
            // About 30 percent of calls place a coin, or a boost after every coinsToBoost coins;
            // the rest place nothing.
            if (Math.Probably (30))
            {
                // coinsToBoost is 3, so three hits place coins and the fourth places a boost and
                // restarts the count, even when SpawnBoost declines because it is too near the
                // end.
                if (coinSpawned < coinsToBoost)
                {
                    SpawnCoin (x, z);
                    coinSpawned++;
                }
                else
                {
                    SpawnBoost (x, z);
                    coinSpawned = 0;
                }
            }
        }

        public static void CheckBridgeRevive ()
        {
            var bridge = (Bridge) default;
            if (CheckBridge (ref bridge, MarkerManager.reviveZ))
            {
                var z = bridge.GetPositionZ ();
                bridge.Destroy ();
                SpawnTable (z);
            }

            var bridge2 = (Bridge) default;
            if (CheckBridge (ref bridge2, MarkerManager.reviveZ + 10f))
            {
                var z = bridge2.GetPositionZ ();
                bridge2.Destroy ();
                SpawnTable (z);
            }
        }

        /// <summary>
        /// Returns, through the ref parameter, the first active bridge whose z lies within 5 units
        /// either side of z, ends included; a bridge at z 100 matches any z from 95 to 105.
        /// </summary>
        private static bool CheckBridge (ref Bridge bridge, float z)
        {
            var distance = 5f;
            var bridgeZ = (float) default;
            foreach (var element in PoolsManager.GetPoolActiveElements <Bridge> ())
            {
                bridgeZ = element.GetPositionZ ();

                if (bridgeZ - distance <= z && bridgeZ + distance >= z)
                {
                    bridge = element;
                    return true;
                }
            }

            return false;
        }

        private static int coinSpawned = 0;
        private static int coinsToBoost = 3;
    }
}
