/*
 * Spawns and ranks the rival bots. CreateBots clears the old ones and places either one bot
 * (scheme 7) or a first batch of five, leaving the rest pending in botsCount. The per-frame Update
 * then spawns pending bots as the player's joints marker approaches botZ and recomputes
 * playerPosition, counting pending bots as ahead. Reset rearms creation for the next tutorial, and
 * Observe destroys all bots.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using Telretor.Managers;
using Telretor.Entities;
using Telretor.Application.Entities;
using Telretor.Application.Generators;

namespace Telretor.Application.Managers
{
    public static class BotsManager
    {
        public static List<Bot> bots = new List<Bot>();
        public static int playerPosition = 0;
        public static int botsCount = 0;

        public static int lastPosition = 0;
        private static int botTimer = 0;
        private static float botZ = 0f;

        /// <summary>
        /// Starts true, so a Tutorial event before the first Reset creates nothing; OnReset clears
        /// it so the next Tutorial builds bots once.
        /// </summary>
        private static bool botsCreated = true;

        public static void Initialize ()
        {
            Subscribe ();
        }

        public static void Subscribe ()
        {
            Events.Reset += OnReset;
            Events.Tutorial += OnTutorial;
            Events.Update += Update;

            Events.Observe += OnObserve;
        }

        /*
        * 
        *  Events
        * 
        */

        private static void OnTutorial (int parameter)
        {
            if (!botsCreated)
            {
                CreateBots ();
            }
        }
        
        private static void OnObserve (int parameter)
        {
            PoolsManager.GetPool <Bot> ().Clear ();
            foreach (Bot bot in bots)
            {
                bot.DestroyObj ();
            }
            bots.Clear ();
        }

        private static void OnReset ()
        {
            botsCreated = false;

            playerPosition = 0;
        }

        public static void CreateBots ()
        {
            botsCreated = true;

            PoolsManager.GetPool <Bot> ().Clear ();

            foreach (Bot bot in bots)
            {
                bot.DestroyObj ();
            }
            bots.Clear ();

            // Scheme 7 gets a single bot at z 40, and none pending.
            if (GeneratorManager.schemeIndex == 7)
            {
                botsCount = 0;
                Bot bot = CreateBot ();
                bot.SetStartPosition (new Vector3 (Math.Random (-6f, 6f), 0f, 40f));
            }
            else
            {
                botZ = 30;

                botsCount = 24;
                // Five bots go out 0.2 s apart at z 30, 45, 60, 75 and 90, after which botsCount
                // is 19 and botZ is 105. newBotZ copies botZ on each pass because the callbacks
                // run after the loop has moved botZ on.
                for (var i = 0; i < 5; ++i)
                {
                    var newBotZ = botZ;
                    DOTween.Sequence ().AppendInterval (0.2f * i).AppendCallback (() =>
                    {
                        Bot bot = CreateBot ();
                        bot.SetStartPosition (new Vector3 (Math.Random (-6f, 6f), 0f, newBotZ));
                    });
                    botsCount--;

                    botZ = botZ + 15;
                }
            }

            lastPosition = 0;
        }

        public static void BotDied (Bot bot)
        {
            bot.BotDied ();
        }

        /// <summary>
        /// Takes a pooled Bot only as a template: it is cloned with Instantiate and the pooled one
        /// is destroyed. The clone is tracked in bots with a start speed drawn between the
        /// configured bounds.
        /// </summary>
        public static Bot CreateBot (float z = 0f)
        {
            var botItem = PoolsManager.CreateElement<Bot>();
            botItem.Create (true);

            var botCopy = Object.Instantiate(botItem);
            botItem.Destroy();

            bots.Add(botCopy);

            botCopy.CreateBot (new Vector3(), Math.Random(SettingsManager.application.botStartMinSpeed, SettingsManager.application.botStartMaxSpeed));

            return botCopy;
        }

        /// <summary>
        /// Returns the largest z among the player's joints and all bots.
        /// </summary>
        public static float GetFirstZ ()
        {
            var first = MarkerManager.Instance.joints.GetPositionZ ();
            foreach (var bot in bots)
            {
                if (bot.GetPositionZ () > first)
                {
                    first = bot.GetPositionZ ();
                }
            }

            return first;
        }

        private static void Update ()
        {
           // Spawns at most one pending bot per frame, once the joints pass botZ minus
           // generationDistanceForward plus 25, and spaces later bots 63 units apart. With a
           // distance of 100 and botZ 105, the first spawn comes past z 30.
           if (MarkerManager.Instance != null && MarkerManager.Instance.joints != null && StatesManager.currentState == StatesManager.State.GAME && MarkerManager.Instance.joints.GetPositionZ () > (botZ - SettingsManager.application.generationDistanceForward + 25) && botsCount > 0)
           {
                var bot = CreateBot ();
                bot.SetStartPosition (new Vector3 (Math.Random (-6f, 6f), 0f, botZ));
                botsCount--;

                botZ = botZ + 63;
           }

           if (StatesManager.currentState == StatesManager.State.GAME || StatesManager.currentState == StatesManager.State.LOSE)
            {
                playerPosition = 1;
                foreach (var bot in bots)
                {
                    if (bot.GetPositionZ () > MarkerManager.Instance.joints.GetPositionZ ())
                    {
                        playerPosition++;
                    }
                }

                // Pending bots count as ahead: with 2 bots in front and 19 pending, the position
                // is 1 + 2 + 19 = 22.
                playerPosition = playerPosition + (botsCount);

                if (playerPosition != lastPosition)
                {
                    Events.OnCharacterPositionChanged ();
                }

                lastPosition = playerPosition;
            }
        }
    }
}
