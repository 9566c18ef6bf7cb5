/*
 * Lists daily missions on a screen, ordering the rows by mission state each time the screen opens
 * and choosing the next game state when it closes. OnMissionCreated sets each progress bar from
 * its mission's value. OnStartShowing then compares those bars with the values to place rows from
 * the top: bars already full first, then reached missions, then unfinished ones, each with an
 * animation index and a staggered mover delay. OnMission opens the screen and closes it at once
 * when every reward is claimed. Both it and OnReturnClicked pick the next state from
 * StatesManager.previousState and, after GAME, from the player's position.
 */
using DG.Tweening;
using System;
using Telretor;
using Telretor.Application.Entities;
using Telretor.Application.Managers;
using Telretor.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Screens
{
    public class Mission : Screen
    {
        /// <summary>
        /// Rows are indexed in step with MissionManager.dailyMissions: row i always shows
        /// dailyMissions[i], so that array must be at least as long as this one.
        /// </summary>
        public Application.Entities.MissionObj[] missions;
        /// <summary>
        /// Marks rows already placed in the current layout so none is placed twice across the three
        /// passes; rebuilt with four slots on every show.
        /// </summary>
        public bool[] sorted;

        public Telretor.Entities.Text timeText;

        /// <summary>
        /// Rows start at y 280 and step down by 200, so four rows land at 280, 80, -120 and -320.
        /// </summary>
        private int currentY = 0;
        private int startY = 280;
        private int stepY = 200;

        /// <summary>
        /// Mover delay for the first placed row and the step added per following row, giving 0.06,
        /// 0.09, 0.12 and 0.15 s for four rows.
        /// </summary>
        private float animationTimeStart = 0.06f;
        private float animationTimeStep = 0.03f;

        private float animationTimeCurrent;
        /// <summary>
        /// Index handed to MissionObj.Create in the second and third passes; it starts at 1 and
        /// rises after each reached row and after each unfinished row whose bar lags its value.
        /// </summary>
        private int animationIndex;

        public Mission() : base() { }

        public override void Subscribe()
        {
            Events.Mission += OnMission;
            Events.MissionCreated += OnMissionCreated;
        }

        public override void Unsubscribe()
        {

        }

        protected override void OnStartShowing()
        {
            // Flags and counters are reset on every show, so a reopened screen lays out from the
            // top again.
            sorted = new bool[4];
            animationIndex = 1;

            animationTimeCurrent = animationTimeStart;
            currentY = startY;

            // First pass: rows whose bar is already full (0.999 absorbs float rounding) go on top,
            // all with index 1 and without moving animationIndex.
            for (int i = 0; i < missions.Length; i++)
            {
                MissionManager.DailyMission instance = MissionManager.dailyMissions[i];
                if (missions[i].progressBar.fillAmount >= 0.999f && !sorted[i])
                {
                    missions[i].Create(ref instance, 1);
                    missions[i].SetPositionY(currentY);
                    currentY -= stepY;
                    missions[i].GetComponent<UIMover>().delay = animationTimeCurrent;
                    animationTimeCurrent += animationTimeStep;
                    sorted[i] = true;
                }
            }

            // Second pass: missions whose value reached reachValue but whose bar is not yet full.
            // Each takes the next index, e.g. two such rows get 1 and 2, leaving animationIndex at
            // 3.
            for (int i = 0; i < missions.Length; i++)
            {
                MissionManager.DailyMission instance = MissionManager.dailyMissions[i];
                if (MissionManager.dailyMissions[i].value >= MissionManager.dailyMissions[i].reachValue && !sorted[i])
                {
                    missions[i].Create(ref instance, animationIndex);
                    missions[i].SetPositionY(currentY);
                    currentY -= stepY;
                    missions[i].GetComponent<UIMover>().delay = animationTimeCurrent;
                    animationTimeCurrent += animationTimeStep;
                    animationIndex++;
                    sorted[i] = true;
                }
            }

            // Third pass: unfinished missions. The index rises only when value/reachValue exceeds
            // the bar's fill, e.g. 3 of 10 against a bar at 0.2, so rows with nothing new to fill
            // share the next index.
            for (int i = 0; i < missions.Length; i++)
            {
                MissionManager.DailyMission instance = MissionManager.dailyMissions[i];
                if (MissionManager.dailyMissions[i].value < MissionManager.dailyMissions[i].reachValue && !sorted[i])
                {
                    missions[i].Create(ref instance, animationIndex);
                    missions[i].SetPositionY(currentY);
                    currentY -= stepY;
                    missions[i].GetComponent<UIMover>().delay = animationTimeCurrent;
                    animationTimeCurrent += animationTimeStep;
                    sorted[i] = true;

                    if ((float)MissionManager.dailyMissions[i].value / (float)MissionManager.dailyMissions[i].reachValue > missions[i].progressBar.fillAmount)
                    {
                        animationIndex++;
                    }
                }
            }

            // Runs after the layout so every UIMover delay is already set when the base class
            // calls ShowButton on each mover.
            base.OnStartShowing();
            timeText.SetData(DailyManager.Hours(), DailyManager.Minutes(), DailyManager.Seconds());
            PoolsManager.GetPool<UiCoin>().Clear();
        }
        protected override void OnFinishShowing()
        {
            base.OnFinishShowing();


        }

        protected override void OnStartHiding()
        {
            base.OnStartHiding();
        }

        protected override void OnFinishHiding()
        {
            base.OnFinishHiding();

            // Each row is reset from its mission once hiding ends, so the next show starts from
            // fresh rows.
            for (int i = 0; i < missions.Length; i++)
            {
                MissionManager.DailyMission instance = MissionManager.dailyMissions[i];
                missions[i].Reset(ref instance);
            }
        }

        protected virtual void OnMission(int parameter)
        {
            // True when at least one reward is still unclaimed. The screen then stays open; only
            // when every reward is claimed does it close straight away.
            bool anyRewardUnclaimed = false;

            for (int i = 0; i < missions.Length; i++)
            {
                if (!MissionManager.dailyMissions[i].rewardReceived)
                {
                    anyRewardUnclaimed = true;
                    break;
                }
            }

            // Show is called even when every reward is claimed; the Hide below then follows it
            // directly.
            Show();

            if (!anyRewardUnclaimed)
            {
                // COMPLETE leads to FINISH, REVIVE and LOSE to GAMEOVER, GAME to FINISH for
                // positions up to 3 (0 also passes) and GAMEOVER otherwise. Any other previous
                // state leaves the screen open.
                if (StatesManager.previousState == StatesManager.State.COMPLETE)
                    Hide(delegate {
                        StatesManager.ChangeState(StatesManager.State.FINISH);
                    });
                else if (StatesManager.previousState == StatesManager.State.REVIVE)
                    Hide(delegate {
                        StatesManager.ChangeState(StatesManager.State.GAMEOVER);
                    });
                else if (StatesManager.previousState == StatesManager.State.GAME)
                {
                    if (BotsManager.playerPosition <= 3)
                        Hide(delegate {
                            StatesManager.ChangeState(StatesManager.State.FINISH);
                        });
                    else
                        Hide(delegate {
                            StatesManager.ChangeState(StatesManager.State.GAMEOVER);
                        });
                }
                else if (StatesManager.previousState == StatesManager.State.LOSE)
                    Hide(delegate {
                        StatesManager.ChangeState(StatesManager.State.GAMEOVER);
                    });
            }
        }

        private void OnMissionCreated()
        {
            for (int i = 0; i < missions.Length; i++)
            {
                MissionManager.DailyMission instance = MissionManager.dailyMissions[i];

                // The float casts turn 3 of 10 into 0.3; with a reachValue of 0, float division
                // yields Infinity or NaN rather than throwing.
                missions[i].progressBar.fillAmount = (float)instance.value / (float)instance.reachValue;
            }
        }

        /// <summary>
        /// Same routing as OnMission, plus a fallback: any other previous state hides the screen
        /// into NONE.
        /// </summary>
        public void OnReturnClicked()
        {
            if (StatesManager.previousState == StatesManager.State.COMPLETE)
                Hide(delegate {
                    StatesManager.ChangeState(StatesManager.State.FINISH);
                });
            else if (StatesManager.previousState == StatesManager.State.REVIVE)
                Hide(delegate {
                    StatesManager.ChangeState(StatesManager.State.GAMEOVER);
                });
            else if (StatesManager.previousState == StatesManager.State.GAME)
            {
                if (BotsManager.playerPosition <= 3)
                    Hide(delegate {
                        StatesManager.ChangeState(StatesManager.State.FINISH);
                    });
                else
                    Hide(delegate {
                        StatesManager.ChangeState(StatesManager.State.GAMEOVER);
                    });
            }
            else if (StatesManager.previousState == StatesManager.State.LOSE)
                Hide(delegate {
                    StatesManager.ChangeState(StatesManager.State.GAMEOVER);
                });
            else
                Hide(delegate {
                    StatesManager.ChangeState(StatesManager.State.NONE);
                });
        }

        protected override void Update()
        {
            base.Update();

            // Refreshed every frame; the format pads each field to two digits, so 5 h 3 min 9 s
            // reads 05:03:09.
            timeText.SetData(
                String.Format("{0:00}:{1:00}:{2:00}", DailyManager.Hours(), DailyManager.Minutes(), DailyManager.Seconds())
                );
        }

        public void OnDebugClicked()
        {
            // Advances each of the four missions by a third of its reachValue, then recreates row
            // 0 with index 1.
            Events.OnDailyMissionUpdateRequest(MissionManager.dailyMissions[0].type, MissionManager.dailyMissions[0].reachValue / 3);
            Events.OnDailyMissionUpdateRequest(MissionManager.dailyMissions[1].type, MissionManager.dailyMissions[1].reachValue / 3);
            Events.OnDailyMissionUpdateRequest(MissionManager.dailyMissions[2].type, MissionManager.dailyMissions[2].reachValue / 3);
            Events.OnDailyMissionUpdateRequest(MissionManager.dailyMissions[3].type, MissionManager.dailyMissions[3].reachValue / 3);

            MissionManager.DailyMission instance = MissionManager.dailyMissions[0];
            missions[0].Create(ref instance, 1);
        }
    }
}
