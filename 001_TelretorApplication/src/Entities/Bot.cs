/*
 * Runs one AI racer that moves forward along z while its joint drifts sideways in x, and ranks
 * itself against the other bots and the player's joints on every physics step. CreateBot sets the
 * bot up: it subscribes to game events, finds a free start spot and builds a look and speed curve
 * from a random item. When GeneratorManager.schemeIndex is 7 it instead builds a larger variant
 * that spawns coins and erase blocks and moves through the RandomMove coroutine. Game events flip
 * the shared stop flag through BotPause and BotUnPause, and FixedUpdate reads that flag to advance
 * z, size the trail and drop fallen bots. Push and MoveTo stop the joint's tweens before starting
 * new ones, so the latest call replaces earlier motion.
 */
using System;
using DG.Tweening;
using Telretor.Application.Managers;
using Telretor.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Bot : Entity, IPoolable
    {
        /// <summary>
        /// Speed curve rolled in CreateBot: FixedUpdate interpolates from startSpeed to finishSpeed
        /// over maxSpeedDistance units of z travelled since reviveZ.
        /// </summary>
        private struct BotSpeed
        {
            public float finishSpeed;
            public float startSpeed;
            public float maxSpeedDistance;
        }

        /// <summary>
        /// Current forward speed in units per second, recomputed from botSpeed on each unpaused
        /// FixedUpdate, so 3 only holds until the first step.
        /// </summary>
        public float speed = 3f;
        /// <summary>
        /// Push and MoveTo clamp targets to 0.1 inside these borders, e.g. a target x of 9 becomes
        /// 6.9.
        /// </summary>
        public float leftBorder = -7f;
        public float rightBorder = 7f;
        /// <summary>
        /// Trail lifetime in seconds, pushed to the TrailRenderer each FixedUpdate; it grows while
        /// stopped and shrinks while running, clamped to 5..999.
        /// </summary>
        public float trailTime = 5f;
        public BotBody body;
        public Node bodyRenderer;
        public Node drawElementRenderer;

        public Node capRenderer;
        public Node marker;
        public Node joint;
        public Node trail;
        public Node crown;
        public Node hat;

        public float targetX;

        /// <summary>
        /// Set only by BotDied; after that FixedUpdate no longer advances z, updates the trail or
        /// rank text, and it stops tweens and RandomMove.
        /// </summary>
        public bool isDead;
        /// <summary>
        /// True between BotPause and BotUnPause; FixedUpdate skips forward motion and lengthens the
        /// trail while it is set.
        /// </summary>
        public bool stop;
        /// <summary>
        /// True when the bot is ahead of, or less than 5 units behind, the player's joints in z.
        /// </summary>
        public bool onCamera;
        public bool onBridge;
        public float nextBridge;
        public Text positionsTexts;
        public Text additionalPositionsTexts;
        private bool trailDecrease;
        /// <summary>
        /// True from a MoveTo call until its 0.5 s hold ends and the sway loop begins.
        /// </summary>
        private bool evade;
        private BotSpeed botSpeed;

        public Node texts;

        /// <summary>
        /// Race rank recomputed each FixedUpdate; prevPosition keeps the previous step's value so
        /// losing first place can be detected.
        /// </summary>
        private int position;
        private int prevPosition;

        /// <summary>
        /// Origin of the speed ramp; reset to 0 in CreateBot and set to the current z on pause and
        /// on ReviveSuccess, so the bot accelerates again from startSpeed after resuming.
        /// </summary>
        private float reviveZ;

        /// <summary>
        /// CreateBot calls this; DestroyObj calls Unsubscribe, which must remove exactly the
        /// handlers added here.
        /// </summary>
        public override void Subscribe()
        {
            base.Subscribe();
            Events.Game += OnGame;
            Events.GameOver += OnGameOver;
            Events.Finish += OnFinish;
            Events.Revive += OnRevive;
            Events.Pause += OnPause;
            Events.LevelFailed += OnLevelFailed;
            Events.ReviveSuccess += OnReviveSuccess;
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();
            Events.Game -= OnGame;
            Events.GameOver -= OnGameOver;
            Events.Finish -= OnFinish;
            Events.Revive -= OnRevive;
            Events.Pause -= OnPause;
            Events.LevelFailed -= OnLevelFailed;
            Events.ReviveSuccess -= OnReviveSuccess;
        }

        private void OnReviveSuccess()
        {
            reviveZ = transform.position.z;
        }

        /// <summary>
        /// Game, GameOver and Finish resume the bot while Revive and Pause halt it; the int
        /// parameter is ignored.
        /// </summary>
        private void OnGame(int parameter)
        {
            BotUnPause();
        }

        private void OnRevive(int parameter)
        {
            BotPause();
        }

        private void OnGameOver(int parameter)
        {
            BotUnPause();
        }

        private void OnFinish(int parameter)
        {
            BotUnPause();
        }

        private void OnLevelFailed()
        {
        }

        private void OnPause()
        {
            BotPause();
        }

        /// <summary>
        /// The joint tween is stopped rather than paused, and the kinematic Rigidbody keeps physics
        /// from moving the body. Recording reviveZ makes the speed ramp restart from here.
        /// </summary>
        private void BotPause()
        {
            crown.PauseTweens();
            stop = true;
            joint.StopTweens();
            trailDecrease = false;
            body.GetComponent<Rigidbody>().isKinematic = true;
            reviveZ = transform.position.z;
        }

        /// <summary>
        /// Joint tweens stopped in BotPause are not restarted, and reviveZ is kept.
        /// </summary>
        private void BotUnPause()
        {
            crown.ResumeTweens();
            stop = false;
            body.GetComponent<Rigidbody>().isKinematic = false;
        }

        /// <summary>
        /// Unsubscribing first keeps event handlers from reaching this object; Unity defers Destroy
        /// to the end of the frame, so the trail can still be cleared after it.
        /// </summary>
        public void DestroyObj()
        {
            Unsubscribe();
            Destroy(gameObject);
            trail.GetComponent<TrailRenderer>().Clear();
        }

        /// <summary>
        /// Probes a box with half extents 2, 1, 5 centred 1.2 up and 3 ahead of the candidate.
        /// While it overlaps a collider, a new candidate is drawn with x in -7..7 and z within 5 of
        /// the requested z. After 50 tries the last candidate is used even if the box still
        /// overlaps.
        /// </summary>
        public void SetStartPosition(Vector3 pos)
        {
            Vector3 currentPos = pos;
            int maxAttempts = 50;
            int attempts = 0;
            while (Physics.CheckBox(currentPos + new Vector3(0f, 1.2f, 3f), new Vector3(2f, 1f, 5f)))
            {
                currentPos = new Vector3(Math.Random(-7f, 7f), 0f, pos.z + Math.Random(-5f, 5f));
                attempts++;
                if (attempts >= maxAttempts)
                {
                    break;
                }
            }

            // Only x and z are applied: x goes to the joint, marker and trail, z to the bot
            // itself, so the y of pos is ignored.
            joint.SetPositionX(currentPos.x);
            marker.SetPositionX(currentPos.x);
            trail.SetPositionX(currentPos.x);
            SetPositionZ(currentPos.z);
        }

        /// <summary>
        /// Resets a bot for a race: subscribes, removes any crown, resets the speed ramp origin,
        /// shows the rank text, places the bot, then builds one of two looks.
        /// </summary>
        public void CreateBot(Vector3 startPos, float speed = 3f)
        {
            Subscribe();
            body.GetComponent<Rigidbody>().isKinematic = false;
            crown.Destroy();
            reviveZ = 0;

            texts.Create(true);
            SetStartPosition(startPos);

            if (GeneratorManager.schemeIndex != 7)
            {
                body.SetScale(1d);
                trail.GetComponent<TrailRenderer>().startWidth = 0.1f;
                trail.GetComponent<TrailRenderer>().endWidth = 0.1f;
                // Picks a random item from index 1 upward whose body mesh, texture, ink colour and
                // hat the bot copies.
                int id = Math.Random(1, ItemManager.allItems.Count - 1);

                // Body index 0 gets the cap and a marker texture; other bodies get no cap and an
                // empty texture.
                if (ItemManager.allItems[id].bodyIndex == 0)
                {
                    capRenderer.Create(true);
                    bodyRenderer.SetTexture("Markers/" + ItemManager.allItems[id].texture);
                }
                else
                {
                    capRenderer.Destroy();
                    bodyRenderer.SetTexture(String.Empty);
                }

                bodyRenderer.SetMesh("character-body." + ItemManager.allItems[id].bodyIndex);
                bodyRenderer.SetRotationY(Math.Random(0, 360));

                Color inkColor;
                ColorUtility.TryParseHtmlString(ItemManager.allItems[id].inkhex, out inkColor);
                drawElementRenderer.GetComponent<Vertex>().SetColor(inkColor);
                capRenderer.GetComponent<Vertex>().SetColor(inkColor);
                // The trail fades from the ink colour to the same colour at alpha 0.
                trail.GetComponent<TrailRenderer>().startColor = new Color(inkColor.r, inkColor.g, inkColor.b, inkColor.a);
                trail.GetComponent<TrailRenderer>().endColor = new Color(inkColor.r, inkColor.g, inkColor.b, 0);

                if (ItemManager.allItems[id].hat != null)
                {
                    hat = Instantiate(Resources.Load<GameObject>("Hats/" + ItemManager.allItems[id].hat)).GetComponent<Node>();
                    hat.transform.parent = marker.transform;
                    hat.transform.localPosition = new Vector3(0f, 0f, 0f);
                    hat.transform.position = new Vector3(marker.transform.position.x, marker.transform.position.y, marker.transform.position.z);
                }
                else
                {
                    if (hat != null)
                        hat.Destroy();
                }
                // Slows bots on early levels: level 1 gives 6, level 4 gives 3, level 7 and later
                // give 0.
                int levelPenalty = Mathf.Clamp(6 - (CounterManager.values.level - 1), 0, 6);
                // finishSpeed is the marker finish speed plus a random bonus in
                // botMinSpeed..botMaxSpeed minus the penalty; startSpeed adds its own random bonus
                // with no penalty.
                botSpeed.finishSpeed = SettingsManager.application.markerFinishSpeed + Math.Random(SettingsManager.application.botMinSpeed, SettingsManager.application.botMaxSpeed) - levelPenalty;
                botSpeed.startSpeed = SettingsManager.application.markerStartSpeed + Math.Random(SettingsManager.application.botStartMinSpeed, SettingsManager.application.botStartMaxSpeed);
                botSpeed.maxSpeedDistance = SettingsManager.application.maxSpeedDistance + Math.Random(0, 0);
            }
            else
            {
                // This variant drops the rank text, doubles the body scale, widens the trail to
                // 0.3, uses a coin mesh and takes fixed speeds.
                texts.Destroy();

                body.SetScale(2d);
                trail.GetComponent<TrailRenderer>().startWidth = 0.3f;
                trail.GetComponent<TrailRenderer>().endWidth = 0.3f;

                capRenderer.Destroy();
                bodyRenderer.SetTexture(String.Empty);
                bodyRenderer.SetMesh("character-decoration-coin.1");
                bodyRenderer.SetRotationY(Math.Random(0, 360));

                Color inkColor;
                ColorUtility.TryParseHtmlString(ItemManager.structure.markers.special[0].inkhex, out inkColor);
                drawElementRenderer.GetComponent<Vertex>().SetColor(inkColor);
                trail.GetComponent<TrailRenderer>().startColor = new Color(inkColor.r, inkColor.g, inkColor.b, inkColor.a);
                trail.GetComponent<TrailRenderer>().endColor = new Color(inkColor.r, inkColor.g, inkColor.b, 0);

                // The hat prefab comes from item 0, then its mesh is replaced with the special
                // marker's hat, scaled 1.5 and lowered by 1.4.
                hat = Instantiate(Resources.Load<GameObject>("Hats/" + ItemManager.allItems[0].hat)).GetComponent<Node>();
                hat.SetMesh(ItemManager.structure.markers.special[0].hat);
                hat.transform.parent = marker.transform;
                hat.transform.localPosition = new Vector3(0f, 0f, 0f);
                hat.transform.position = new Vector3(marker.transform.position.x, marker.transform.position.y, marker.transform.position.z);
                hat.SetScale(1.5d);
                hat.SetPositionY(-1.4f);
                botSpeed.finishSpeed = SettingsManager.application.markerSpeed;
                botSpeed.startSpeed = SettingsManager.application.markerStartSpeed;
                botSpeed.maxSpeedDistance = SettingsManager.application.maxSpeedDistance;
                // RandomMove is started only here; FixedUpdate stops it once the bot is dead.
                StartCoroutine("RandomMove");

                // Every 0.3 s, in GAME state and more than 25 units before the level end, spawns a
                // pooled coin at the marker's x that hops up 2 and back while spinning 400
                // degrees.
                this.Sequence(
                    Delay(0.3f, () =>
                    {
                        if (StatesManager.currentState == StatesManager.State.GAME && GetPositionZ() < LevelsManager.GetLevelDistance() - 25)
                        {
                            Coin coin = PoolsManager.CreateElement<Coin>();
                            coin.SetPosition(marker.GetPositionX(), 1, GetPositionZ());

                            coin.Sequence(
                                coin.MoveBy(0.3f, 0, 2).SetEase(Ease.OutCubic),
                                coin.MoveBy(0.3f, 0, -2).SetEase(Ease.InOutCubic));

                            coin.Sequence(
                                coin.RotateBy(0.5f, 0, 400, 0).SetEase(Ease.OutCubic));
                        }
                    }),
                    Loops());
                // Zero-delay loop that spawns an EraseBlock at the bot's position on each pass
                // while in GAME state and before the level end.
                this.Sequence(
                    Delay(0, () =>
                    {
                        if (StatesManager.currentState == StatesManager.State.GAME && GetPositionZ() < LevelsManager.GetLevelDistance())
                        {
                            PoolsManager.CreateElement<EraseBlock>().SetPosition(new Vector3(marker.GetPositionX(), 1f, GetPositionZ()));
                        }
                    }),
                    Loops());
            }

            // Restores the live collider size; BotDied enlarges it to height 2.8.
            marker.GetComponent<CapsuleCollider>().height = 1.2f;
            marker.GetComponent<CapsuleCollider>().center = new Vector3(0f, 0.8f, 0f);

            // Bots created mid-game move at once; others wait for the Game event.
            if (StatesManager.currentState == StatesManager.State.GAME)
            {
                BotUnPause();
            }
        }

        /// <summary>
        /// Lets the marker fall with gravity, a forward nudge and a spin about x, and removes the
        /// joint and rank text. FixedUpdate destroys the bot once the marker drops below y -20.
        /// </summary>
        public void BotDied()
        {
            isDead = true;
            marker.GetComponent<Rigidbody>().useGravity = true;
            marker.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 1f);
            marker.GetComponent<Rigidbody>().angularVelocity = new Vector3(20f, 0f, 0f);
            marker.GetComponent<CapsuleCollider>().height = 2.8f;
            marker.GetComponent<CapsuleCollider>().center = new Vector3(0f, 1.6f, 0f);
            joint.Destroy();
            texts.Destroy();
        }

        /// <summary>
        /// Sends the joint to the clamped x in 0.2 s, replacing any running sideways tween.
        /// </summary>
        public void Push(float posX)
        {
            float clampedX = Mathf.Clamp(posX, leftBorder + 0.1f, rightBorder - 0.1f);
            joint.StopTweens();
            joint.Sequence(
                joint.Move(0.2f, clampedX, 0f, 0f).SetEase(Ease.OutQuint)
            );
            // Pushing sets the body's rayLength to -20.
            body.rayLength = -20f;
        }

        /// <summary>
        /// Moves the joint to x over a time clamped to 0.1..10 s and holds 0.5 s, then loops
        /// RandomMoveX every 0.5 s. dodge selects a fast-start ease instead of a smooth in-out one.
        /// </summary>
        public void MoveTo(float time, float posX, bool dodge = false)
        {
            Ease ease;
            if (dodge)
            {
                ease = Ease.OutQuint;
            }
            else
            {
                ease = Ease.InOutCubic;
            }
            float clampedX = Mathf.Clamp(posX, leftBorder + 0.1f, rightBorder - 0.1f);
            time = Mathf.Clamp(time, 0.1f, 10f);
            evade = true;
            joint.StopTweens();
            joint.Sequence(
                joint.Move(time, clampedX, 0f, 0f).SetEase(ease),
                joint.Delay(0.5f),
                joint.Finish(() =>
                {
                    evade = false;
                    joint.Sequence(
                        joint.Finish(() => RandomMoveX()),
                        joint.Delay(0.5f),
                        joint.Loops()
                    );
                }));
        }

        /// <summary>
        /// Nudges the joint 0.5..1 unit toward the centre: right of x 0 it moves left, otherwise
        /// right. The joint check skips the nudge once the joint is destroyed, as BotDied does.
        /// </summary>
        private void RandomMoveX()
        {
            if (joint)
            {
                joint.Sequence(joint.MoveBy(0.5f, Math.Random(0.5d, 1d) * ((joint.transform.position.x > 0f) ? -1f : 1f), 0f, 0f));
            }
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            if (GetPositionZ() > MarkerManager.Instance.joints.GetPositionZ() - 5f)
            {
                onCamera = true;
            }
            else
            {
                onCamera = false;
            }
            // Rank starts at BotsManager.botsCount + 1 and rises by one for each listed bot, and
            // for the player's joints, ahead in z. The bot's own entry never counts, because its z
            // is not greater than itself.
            position = BotsManager.botsCount + 1;
            foreach (Bot bot in BotsManager.bots)
            {
                if (bot.GetPositionZ() > GetPositionZ())
                {
                    position++;
                }
            }
            if (MarkerManager.Instance.joints.GetPositionZ() > GetPositionZ())
            {
                position++;
            }
            // On first reaching rank 1 before the level end, the rank text is swapped for a random
            // crown that spins in and pulses. The isActiveAndEnabled check keeps this from
            // restarting every step.
            if (position == 1)
            {
                if (!crown.isActiveAndEnabled && GeneratorManager.schemeIndex != 7 && GetPositionZ() < LevelsManager.GetLevelDistance())
                {
                    texts.Destroy();
                    crown.Create(true);
                    crown.SetMesh("crown_" + Math.Random(1, 3));
                    crown.SetScale(0d);
                    crown.Sequence(
                        crown.RotateBy(1f, 0d, 500d, 0d).SetEase(Ease.OutSine));
                    crown.Sequence(
                        crown.RotateBy(1, 0, 180, 0).SetEase(Ease.Linear),
                        crown.Loops(-1, LoopType.Incremental));
                    crown.Sequence(
                    crown.Scale(0.5d, 0.6f).SetEase(Ease.InOutCubic),
                    crown.Scale(0.1f, 0.5d).SetEase(Ease.InCubic));
                }
            }
            else if (prevPosition == 1 && GetPositionZ() < LevelsManager.GetLevelDistance() + 3f)
            {
                // Reached on the step after losing rank 1 within 3 units past the level end: the
                // rank text returns after 0.2 s unless dead, and the crown shrinks away and is
                // destroyed.
                if (!isDead)
                {
                    texts.Sequence(
                        texts.Delay(0.2f, () => texts.Create(true)));
                }
                crown.SetScale(0.5d);
                crown.Sequence(
                crown.Scale(0.05f, 0.6f).SetEase(Ease.InOutCubic),
                crown.Scale(0.2f, 0.0d).SetEase(Ease.InCubic),
                crown.Finish(() => crown.Destroy()));
            }
            // The crown tracks the body's x and sits 3.5 above it.
            crown.SetPosition(body.GetPositionX(), body.GetPositionY() + 3.5f, 0d);
            prevPosition = position;
            if (!isDead)
            {
                // Keeps the trail just above the joint and aims the rank text at a point 25 units
                // behind the player's joints; the flip and zero yaw leave only its tilt toward
                // that point.
                trail.transform.position = joint.transform.position + new Vector3(0f, 0.05f, 0f);
                positionsTexts.SetData(new int[] { position });
                additionalPositionsTexts.SetData(new string[] { Math.Position(position) });
                texts.SetPositionX(joint.GetPositionX());
                texts.transform.LookAt(new Vector3(0f, -4, MarkerManager.Instance.joints.GetPositionZ() - 25));
                texts.transform.eulerAngles += new Vector3(0f, 180f, 0f);
                texts.SetRotationY(0);
            }
            if (!stop)
            {
                if (!isDead)
                {
                    if (GeneratorManager.schemeIndex == 7)
                    {
                        // In this variant the bot moves at the constant markerSpeed.
                        SetPositionZ(GetPositionZ() + SettingsManager.application.markerSpeed * Time.deltaTime);
                    }
                    else
                    {
                        SetPositionZ(GetPositionZ() + speed * Time.deltaTime);
                    }
                    // Linear ramp by distance since reviveZ: with start 4, finish 10 and
                    // maxSpeedDistance 100, a bot 50 units past reviveZ runs at 7, and past 100
                    // units it stays at 10. The new value is used from the next step.
                    speed = Mathf.Clamp(botSpeed.startSpeed + ((botSpeed.finishSpeed - botSpeed.startSpeed) * (GetPositionZ() - reviveZ) / botSpeed.maxSpeedDistance), botSpeed.startSpeed, botSpeed.finishSpeed);
                }
                else
                {
                    this.StopTweens();
                    StopCoroutine("RandomMove");
                }
                // A bot whose marker fell below y -20 before the level end is destroyed and
                // removed from BotsManager.bots.
                if (marker.GetPositionY() < -20f && GetPositionZ() < LevelsManager.GetLevelDistance())
                {
                    DestroyObj();
                    BotsManager.bots.Remove(this);
                }
            }
            if (stop)
            {
                trailTime += Time.deltaTime;
            }
            else
            {
                trailTime -= Time.deltaTime;
            }
            // The lower clamp keeps at least 5 s of trail while running.
            trailTime = Mathf.Clamp(trailTime, 5f, 999f);
            trail.GetComponent<TrailRenderer>().time = trailTime;
        }

        /// <summary>
        /// In GAME state before the level end, tweens the joint to a random x in -7..7 over the
        /// same 1..2 s it then waits, so moves follow each other without gaps; otherwise it only
        /// waits.
        /// </summary>
        private System.Collections.IEnumerator RandomMove()
        {
            while (true)
            {
                float time = Math.Random(1f, 2f);
                if (StatesManager.currentState == StatesManager.State.GAME && GetPositionZ() < LevelsManager.GetLevelDistance())
                {
                    float value = Math.Random(-7f, 7f);
                    joint.Sequence(
                        joint.Move(time, value, 0f, 0f)).SetEase(Ease.InOutCubic);
                }
                yield return new WaitForSeconds(time);
            }
        }
    }
}
