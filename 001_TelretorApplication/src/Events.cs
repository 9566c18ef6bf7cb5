/*
 * Serves as a static publish-subscribe hub: each event declared here has exactly one matching
 * On... method that raises it only when a handler is attached. Any code can announce a game moment
 * (camera, coins, currency, levels, missions, revives, screen states, store actions) to any number
 * of listeners that hold no reference to the sender. Handlers attach with += on the static event
 * and stay referenced by that static field until removed with -=. Raising is synchronous, so every
 * handler has finished before the On... method returns.
 */
using System;
using UnityEngine;
using Telretor;
using Telretor.Application.Managers;
using Telretor.Application.Entities;

namespace Telretor.Application
{
    /// <summary>
    /// Field-like events can only be invoked inside the class that declares them, and outside code
    /// may only add or remove handlers, so each event here is paired with a public On... method
    /// that does the invoking.
    /// </summary>
    public class Events : Telretor.Events
    {
        /// <summary>
        /// GiftReady and Gate take no arguments; nothing here links GiftReady to the Gift(int)
        /// event further down, so raising one never raises the other.
        /// </summary>
        public static event Action GiftReady;
        public static event Action Gate;
        public static void OnGate()
        {
            // An event with no handlers holds null, and invoking null throws
            // NullReferenceException; every raiser in this class uses this same test-then-invoke
            // shape.
            if (Gate != null)
                Gate();
        }
        public static void OnGiftReady()
        {
            if (GiftReady != null)
                GiftReady();
        }


        /// <summary>
        /// CameraColorSchemaChanged passes a Color to each handler, while CameraMove passes only
        /// the single float its raiser calls z, not a full position.
        /// </summary>
        public static event Action<Color> CameraColorSchemaChanged;
        public static event Action<float> CameraMove;
        public static void OnCameraColorSchemaChanged(Color color)
        {
            if (CameraColorSchemaChanged != null)
                CameraColorSchemaChanged(color);
        }
        public static void OnCameraMove(float z)
        {
            if (CameraMove != null)
                CameraMove(z);
        }

        public static event Action<float> CannonShot;
        /// <summary>
        /// The volume float is forwarded unchanged with no clamping, so handlers receive whatever
        /// range the caller uses.
        /// </summary>
        public static void OnCannonShot(float volume)
        {
            if (CannonShot != null)
                CannonShot(volume);
        }
        /// <summary>
        /// CharacterPositionChanged carries no coordinates, so handlers that need the position must
        /// read it themselves when it fires; the boost events are likewise bare signals.
        /// </summary>
        public static event Action CharacterPositionChanged;
        public static event Action BoostCollected;
        public static event Action BoostEnded;
        public static event Action BotBoost;
        public static void OnCharacterPositionChanged()
        {
            if (CharacterPositionChanged != null)
                CharacterPositionChanged();
        }
        public static void OnBoostCollected()
        {
            if (BoostCollected != null)
                BoostCollected();
        }
        public static void OnBoostEnded()
        {
            if (BoostEnded != null)
                BoostEnded();
        }
        public static void OnBotBoost()
        {
            if (BotBoost != null)
                BotBoost();
        }

        public static event Action CoinCollected;
        public static void OnCoinCollected()
        {
            if (CoinCollected != null)
                CoinCollected();
        }
        public static event Action<int> CurrencyChanged;
        /// <summary>
        /// The int reaches handlers exactly as the caller passes it; this method neither reads nor
        /// stores any currency value.
        /// </summary>
        public static void OnCurrencyChanged(int previousCount)
        {
            if (CurrencyChanged != null)
                CurrencyChanged(previousCount);
        }

        public static event Action GameShow;
        public static event Action GameHide;
        /// <summary>
        /// StartTimer forwards one int with no unit or range check here; GameShow and GameHide are
        /// separate signals and neither raises the other.
        /// </summary>
        public static event Action<int> StartTimer;

        public static void OnStartTimer(int time)
        {
            if (StartTimer != null)
                StartTimer(time);
        }
        public static void OnGameShow()
        {
            if (GameShow != null)
                GameShow();
        }
        public static void OnGameHide()
        {
            if (GameHide != null)
                GameHide();
        }

        public static event Action GenerationUpdate;
        public static void OnGenerationUpdate()
        {
            if (GenerationUpdate != null)
                GenerationUpdate();
        }


        /// <summary>
        /// The five level events are independent delegates: raising LevelSucceed or LevelFailed
        /// does not also raise LevelFinished, so a caller that wants listeners of both to react
        /// must call both raisers.
        /// </summary>
        public static event Action LevelStarted;
        public static event Action LevelFinished;
        public static event Action LevelSucceed;
        public static event Action LevelFailed;
        public static event Action BonusLevelStarted;
        public static void OnLevelStarted()
        {
            if (LevelStarted != null)
                LevelStarted();
        }
        public static void OnLevelFinished()
        {
            if (LevelFinished != null)
                LevelFinished();
        }
        public static void OnLevelSucceed()
        {
            if (LevelSucceed != null)
                LevelSucceed();
        }
        public static void OnLevelFailed()
        {
            if (LevelFailed != null)
                LevelFailed();
        }
        public static void OnBonusLevelStarted()
        {
            if (BonusLevelStarted != null)
                BonusLevelStarted();
        }
        public static event Action CurrencyLacked;
        public static void OnCurrencyLacked()
        {
            if (CurrencyLacked != null)
                CurrencyLacked();
        }
        /// <summary>
        /// Mission events come in two families keyed by different enums, MISSION_TYPE and
        /// DAILY_MISSION_TYPE, each with an Updated and an UpdateRequest event; these are four
        /// separate delegates, so a handler on one never sees a raise of another.
        /// </summary>
        public static event Action<MissionManager.MISSION_TYPE, int> MissionUpdated;
        public static event Action<MissionManager.MISSION_TYPE, int> MissionUpdateRequest;
        public static event Action<MissionManager.DAILY_MISSION_TYPE, int> DailyMissionUpdated;
        public static event Action<MissionManager.DAILY_MISSION_TYPE, int> DailyMissionUpdateRequest;
        public static void OnMissionUpdated(MissionManager.MISSION_TYPE index, int value)
        {
            
            // Handlers receive (index, value) in the order given; there is no check that the enum
            // value is defined, so an int cast to the enum outside its named values still reaches
            // them.
            if (MissionUpdated != null)
                MissionUpdated(index, value);
        }
        public static void OnMissionUpdateRequest(MissionManager.MISSION_TYPE index, int value)
        {
            if (MissionUpdateRequest != null)
                MissionUpdateRequest(index, value);
        }

        public static void OnDailyMissionUpdated(MissionManager.DAILY_MISSION_TYPE index, int value)
        {

            if (DailyMissionUpdated != null)
                DailyMissionUpdated(index, value);
        }
        public static void OnDailyMissionUpdateRequest(MissionManager.DAILY_MISSION_TYPE index, int value)
        {
            if (DailyMissionUpdateRequest != null)
                DailyMissionUpdateRequest(index, value);
        }


        public static event Action MissionComplete;
        public static void OnMissionComplete()
        {
            if (MissionComplete != null)
                MissionComplete();
        }


        public static event Action CoinToCounter;
        public static void OnCoinToCounter()
        {
            if (CoinToCounter != null)
                CoinToCounter();
        }


        /// <summary>
        /// The length float is forwarded as is, with no accumulation or clamping, so this class
        /// keeps no progress total.
        /// </summary>
        public static event Action<float> ProgressBarStep;

        public static void OnProgressBarStep(float length)
        {
            if (ProgressBarStep != null)
                ProgressBarStep(length);
        }


        public static event Action MissionCreated;
        public static void OnMissionCreated()
        {
            if (MissionCreated != null)
                MissionCreated();
        }



        /// <summary>
        /// The three observe events are unrelated delegates; nothing here enforces that a request
        /// is followed by exactly one success or failure.
        /// </summary>
        public static event Action ObserveRequested;
        public static event Action ObserveSucceed;
        public static event Action ObserveFailed;
        public static void OnObserveRequested()
        {
            if (ObserveRequested != null)
                ObserveRequested();
        }
        public static void OnObserveSucceed()
        {
            if (ObserveSucceed != null)
                ObserveSucceed();
        }
        public static void OnObserveFailed()
        {
            if (ObserveFailed != null)
                ObserveFailed();
        }


        public static event Action<float> CheckVisibility;
        /// <summary>
        /// Handlers run one after another in subscription order; if one throws, the exception
        /// propagates out of this call and later handlers for that raise are skipped, which holds
        /// for every raiser here.
        /// </summary>
        public static void OnCheckVisibility(float playerZ)
        {
            if (CheckVisibility != null)
                CheckVisibility(playerZ);
        }



        public static event Action GiftCoinAnimation;
        public static void OnGiftCoinAnimation()
        {
            if (GiftCoinAnimation != null)
                GiftCoinAnimation();
        }




        /// <summary>
        /// Four separate revive signals; the Revive(int) event declared below is a different
        /// delegate and is not raised by any of these.
        /// </summary>
        public static event Action ReviveDefaultTimer;
        public static event Action ReviveFinalTimer;
        public static event Action ReviveBubbles;
        public static event Action ReviveSuccess;
        public static void OnReviveSuccess()
        {
            if (ReviveSuccess != null)
                ReviveSuccess();
        }
        public static void OnReviveDefaultTimer()
        {
            if (ReviveDefaultTimer != null)
                ReviveDefaultTimer();
        }
        public static void OnReviveFinalTimer()
        {
            if (ReviveFinalTimer != null)
                ReviveFinalTimer();
        }
        public static void OnReviveBubbles()
        {
            if (ReviveBubbles != null)
                ReviveBubbles();
        }


        public static event Action Reset;
        /// <summary>
        /// Static events named Update and Reset hide any members of the same name in the base
        /// Telretor.Events class.
        /// </summary>
        public static event Action Update;
        public static event Action Pause;
        public static event Action Resume;

        /// <summary>
        /// One int-parameter event per screen or state name; each is raised only by its own On...
        /// method, and nothing in this class raises it from StateChanged or the reverse.
        /// </summary>
        public static event Action<int> Menu;
        public static event Action<int> Game;
        public static event Action<int> Finish;
        public static event Action<int> Lose;
        public static event Action<int> Settings;
        public static event Action<int> Revive;
        public static event Action<int> Store;
        public static event Action<int> Tutorial;
        public static event Action<int> GameOver;
        public static event Action<int> Complete;
        public static event Action<int> Gift;
        public static event Action<int> Reward;
        public static event Action<int> Observe;
        public static event Action<int> Mission;
        public static event Action<int> Confetti;

        /// <summary>
        /// global:: makes StatesManager resolve from the global namespace, so a type of the same
        /// name inside the Telretor namespaces cannot capture it.
        /// </summary>
        public static event Action<global::StatesManager.State, global::StatesManager.State, int> StateChanged;

        public static void OnConfetti(int parameter)
        {
            if (Confetti != null)
                Confetti(parameter);
        }
        public static void OnReset()
        {
            if (Reset != null)
                Reset();
        }
        public static void OnUpdate()
        {
            if (Update != null)
                Update();
        }
        public static void OnPause()
        {
            if (Pause != null)
                Pause();
        }
        public static void OnResume()
        {
            if (Resume != null)
                Resume();
        }
        public static void OnMission(int parameter)
        {
            if (Mission != null)
                Mission(parameter);
        }
        public static void OnReward(int parameter)
        {
            if (Reward != null)
                Reward(parameter);
        }
        public static void OnGift(int parameter)
        {
            if (Gift != null)
                Gift(parameter);
        }
        public static void OnComplete(int parameter)
        {
            if (Complete != null)
                Complete(parameter);
        }
        public static void OnTutorial(int parameter)
        {
            if (Tutorial != null)
                Tutorial(parameter);
        }
        public static void OnGameOver(int parameter)
        {
            if (GameOver != null)
                GameOver(parameter);
        }
        public static void OnLose(int parameter)
        {
            if (Lose != null)
                Lose(parameter);
        }
        public static void OnMenu(int parameter)
        {
            if (Menu != null)
                Menu(parameter);
        }
        public static void OnGame(int parameter)
        {
            if (Game != null)
                Game(parameter);
        }
        public static void OnFinish(int parameter)
        {
            if (Finish != null)
                Finish(parameter);
        }
        public static void OnSettings(int parameter)
        {
            if (Settings != null)
                Settings(parameter);
        }
        public static void OnRevive(int parameter)
        {
            if (Revive != null)
                Revive(parameter);
        }
        public static void OnStore(int parameter)
        {
            if (Store != null)
                Store(parameter);
        }
        public static void OnObserve(int parameter)
        {
            if (Observe != null)
                Observe(parameter);
        }
        /// <summary>
        /// Handlers get the state argument first and previousState second; both have the same type,
        /// so swapping them at a call site compiles and goes unnoticed.
        /// </summary>
        public static void OnStateChanged(global::StatesManager.State state, global::StatesManager.State previousState, int parameter)
        {
            if (StateChanged != null)
                StateChanged(state, previousState, parameter);
        }

        /// <summary>
        /// StoreItemSelected and StoreItemClick hand the StoreItem to handlers; the other store
        /// events carry no data.
        /// </summary>
        public static event Action<StoreItem> StoreItemSelected;
        public static event Action<StoreItem, bool> StoreItemClick;
        public static event Action StoreSectionSwitch;
        public static event Action StoreRandomSwitch;
        public static event Action StoreRandomBuy;
        public static event Action StoreItemBuy;
        public static event Action StoreLockSelected;
        public static event Action StoreUnlockSelected;
        public static event Action StoreCurrentSelected;
        public static event Action StoreButtonScale;


        public static void OnStoreButtonScale()
        {
            if (StoreButtonScale != null)
                StoreButtonScale();
        }
        /// <summary>
        /// Callers that omit the second argument send true; the flag is passed to handlers
        /// untouched.
        /// </summary>
        public static void OnStoreItemClick(StoreItem item, bool sound = true)
        {
            if (StoreItemClick != null)
                StoreItemClick(item, sound);
        }

        public static void OnStoreItemSelected(StoreItem item)
        {
            if (StoreItemSelected != null)
                StoreItemSelected(item);
        }

        /// <summary>
        /// Raises StoreSectionSwitch; the raiser's name ends in -ed while the event's does not, so
        /// search for both names when tracing it.
        /// </summary>
        public static void OnStoreSectionSwitched()
        {
            if (StoreSectionSwitch != null)
                StoreSectionSwitch();
        }
        public static void OnStoreLockSelected()
        {
            if (StoreLockSelected != null)
                StoreLockSelected();
        }
        public static void OnStoreUnlockSelected()
        {
            if (StoreUnlockSelected != null)
                StoreUnlockSelected();
        }
        public static void OnStoreCurrentSelected()
        {
            if (StoreCurrentSelected != null)
                StoreCurrentSelected();
        }
        public static void OnStoreRandomBuy()
        {
            if (StoreRandomBuy != null)
                StoreRandomBuy();
        }
        public static void OnStoreItemBuy()
        {
            if (StoreItemBuy != null)
                StoreItemBuy();
        }
        public static void OnStoreRandomSwitch()
        {
            if (StoreRandomSwitch != null)
                StoreRandomSwitch();
        }

    }

}
