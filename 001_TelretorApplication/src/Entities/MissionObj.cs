/*
 * Fills one daily-mission row from a MissionManager.DailyMission and animates its progress. Create
 * picks a finished layout (green, complete image, no bar) when the reward was already received.
 * Otherwise it picks an unfinished layout (red, coins and bar) whose bar fills after a per-row
 * delay. If that fill reaches full, the row marks the reward received, flies coins to the currency
 * icon, pays and turns green. Reset pays a full, unpaid reward at once, with no animation. Both
 * read the mission through Ref, which only Create assigns, so Create must run first.
 */
using DG.Tweening;
using Telretor.Application.Managers;
using Telretor.Entities;
using Telretor.Managers;
using UnityEngine;
using UnityEngine.UI;
using Telretor.Application.Screens;

namespace Telretor.Application.Entities
{
    public class MissionObj : Entity
    {
        public Telretor.Entities.Text descriptionText;
        public Telretor.Entities.Text progressText;
        public Telretor.Entities.Text rewardText;

        public Image progressBar;
        public Node completeImage;
        public Node coinContainer;
        public Node bar;
        public Node bg;

        public bool reached;

        public Color colorRed;
        public Color colorGreen;

        /// <summary>
        /// The caller's mission itself (DailyMission is a class), so a reward marked on Ref is seen
        /// by Reset.
        /// </summary>
        MissionManager.DailyMission Ref;
        bool isFinished = false;

        public void Reset(ref MissionManager.DailyMission reference)
        {
            // For example, value 3 of reachValue 5 sets the bar to 0.6; below 0.999 nothing is
            // paid.
            progressBar.fillAmount = (float)Ref.value / (float)Ref.reachValue;

            // Pays once: rewardReceived is set on the caller's mission so later calls are skipped.
            if (!reference.rewardReceived && progressBar.fillAmount > 0.999f)
            {
                CounterManager.AddCurrency(Ref.reward);
                CounterManager.Save();

                reference.rewardReceived = true;
                MissionManager.SaveDaily(Ref.index);
            }
        }

        public void Create(ref MissionManager.DailyMission reference, int index = 1)
        {
            isFinished = false;
            Ref = reference;
            // reached is fixed at creation and is not updated when the animation later completes
            // the mission.
            reached = Ref.rewardReceived;

            if (reached)
            {
                // Finished layout: the description sits at y 0, the same spot the unfinished
                // layout's text slides to on completion.
                descriptionText.SetPositionY(0);
                coinContainer.Destroy();
                completeImage.Create(true);
                bar.Destroy();

                SetColor(colorGreen);
                bg.SetColor(colorGreen);
            }
            else
            {
                descriptionText.SetPositionY(30);
                coinContainer.Create(true);
                completeImage.Destroy();
                bar.Create(true);

                SetColor(colorRed);
                bg.SetColor(colorRed);
                
                // The fill time is half the remaining gap, held within 0.05–0.3 s. For example, a
                // ratio of 0.8 from a fill of 0.2 takes 0.15 s, while a full 0-to-1 fill is capped
                // at 0.3 s.
                float barDuration = Mathf.Clamp(((float)Ref.value / (float)Ref.reachValue - progressBar.fillAmount) * 0.5f, 0.05f, 0.3f);
                // Rows start in turn, index * 0.35 s apart (index 2 waits 0.7 s).
                // OnProgressBarStep is raised only if more than 1% of fill remains. The bar then
                // eases to the mission's ratio.
                progressBar.GetComponent<Node>().Sequence(progressBar.GetComponent<Node>().Delay(index * 0.35f),
                    progressBar.GetComponent<Node>().Finish(() => { if ((float)Ref.value / (float)Ref.reachValue - progressBar.fillAmount > 0.01f)
                        Events.OnProgressBarStep(barDuration); }),
                    progressBar.GetComponent<Node>().Progress(barDuration, (float)reference.value / (float)reference.reachValue).SetEase(Ease.OutCubic),
                    progressBar.GetComponent<Node>().Complete(() =>
                        {
                            // The fill is snapped to the exact ratio after the ease, so the full
                            // check below sees the true value.
                            progressBar.fillAmount = (float)Ref.value / (float)Ref.reachValue;
                            if(progressBar.fillAmount >= 0.9999f && !Ref.rewardReceived)
                            {
                                Ref.rewardReceived = true;
                                Events.OnMissionComplete();

                                // The bound is drawn again from Random(15, 20) on each check of
                                // the loop, so the coin count varies from run to run.
                                for (int i = 0; i < Telretor.Math.Random(15, 20); i++)
                                {
                                    UiCoin coin = PoolsManager.CreateElement<UiCoin>();
                                    coin.SetParent(this, false);
                                    coin.SetPosition(coinContainer.GetPosition());

                                    float duration = Telretor.Math.Random(0.4f, 0.6f);

                                    coin.Sequence(coin.Delay(duration), coin.Scale(0.4f, 0.7f));

                                    // The coins are children of this row, so their target is the
                                    // world offset from this row to the currency coin icon; Move
                                    // is given that offset times 1.25.
                                    Vector2 iconPos = Screens.Currency.coinIcon.transform.position - this.transform.position;

                                    // Each coin bursts up to 200 units in x and y, raises
                                    // OnCoinToCounter with a 70% chance, flies toward the icon
                                    // over 0.5–0.8 s, then is destroyed.
                                    coin.Sequence(
                                        coin.MoveBy(duration, Telretor.Math.Random(-200, 200), Telretor.Math.Random(-200, 200)).SetEase(Ease.OutCubic),
                                        coin.Finish(() => { if (Telretor.Math.Probably(70)) Events.OnCoinToCounter();  }),
                                        coin.Move(Telretor.Math.Random(0.5f, 0.8f), iconPos.x * 1.25f, iconPos.y * 1.25f).SetEase(Ease.InOutCubic),
                                        coin.Finish(() => { coin.Destroy(); }));
                                }

                                // Reward is paid 0.6 s later, while the coins are in flight; it
                                // is marked received at once, so Reset does not pay it again when
                                // the screen is left before then.
                                Sequence(Delay(0.6f, () =>
                                {
                                    CounterManager.AddCurrency(Ref.reward);
                                    CounterManager.Save();

                                    MissionManager.SaveDaily(Ref.index);
                                }));

                                // Slides the description from y 30 to where the finished layout
                                // places it.
                                descriptionText.Sequence(descriptionText.MoveBy(0.2f, 0, -30f));

                                bar.Destroy();
                                coinContainer.Destroy();
                                completeImage.Create(true);

                                // The row and its background turn green at alpha 0.7 over 0.4 s,
                                // while the row takes two quick scale steps, to 0.9 then to 0.8.
                                Sequence(Color(0.4f, new Color(colorGreen.r, colorGreen.g, colorGreen.b, 0.7f)));
                                bg.Sequence(bg.Color(0.4f, new Color(colorGreen.r, colorGreen.g, colorGreen.b, 0.7f)));
                                Sequence(Scale(0.2f, 0.9f), Scale(0.1f, 0.8f));
                            }
                        }));
            }

            // Applied on both paths: the row at 0.7 fade and its background fully opaque.
            SetFade(0.7f);

            bg.SetFade(1);

            rewardText.SetData(reference.reward);

            progressText.SetData(reference.value + "/" + reference.reachValue);

            // Mission types not listed here leave the description text unchanged.
            switch (reference.type)
            {
                case MissionManager.DAILY_MISSION_TYPE.COLLECT_COINS:
                    descriptionText.SetData(string.Format("COLLECT {0} COINS", reference.reachValue));
                    break;
                case MissionManager.DAILY_MISSION_TYPE.GET_CROWN:
                    descriptionText.SetData(string.Format("GET CROWN {0} TIMES", reference.reachValue));
                    break;
                case MissionManager.DAILY_MISSION_TYPE.HIT_OPPONENTS:
                    descriptionText.SetData(string.Format("HIT {0} OPPONENTS", reference.reachValue));
                    break;
                case MissionManager.DAILY_MISSION_TYPE.PASS_DISTANCE:
                    descriptionText.SetData(string.Format("PASS DISTANCE {0}m", reference.reachValue));
                    break;
                case MissionManager.DAILY_MISSION_TYPE.PASS_OPPONENTS:
                    descriptionText.SetData(string.Format("PASS {0} OPPONENTS", reference.reachValue));
                    break;
                case MissionManager.DAILY_MISSION_TYPE.REACH_FINISH:
                    descriptionText.SetData(string.Format("REACH FINISH {0} TIMES", reference.reachValue));
                    break;
                case MissionManager.DAILY_MISSION_TYPE.USE_BOOST:
                    descriptionText.SetData(string.Format("USE BOOSTS {0} TIMES", reference.reachValue));
                    break;
                case MissionManager.DAILY_MISSION_TYPE.WIN_CHRISTMAS:
                    descriptionText.SetData(string.Format("WIN {0} CHRISTMAS RACES", reference.reachValue));
                    break;
                case MissionManager.DAILY_MISSION_TYPE.WIN_RACE:
                    descriptionText.SetData(string.Format("WIN {0} RACES", reference.reachValue));
                    break;
                default:
                    break;
            }
        }
    }
}
