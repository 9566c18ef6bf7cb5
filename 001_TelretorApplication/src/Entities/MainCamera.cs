/*
 * Drives the gameplay camera and its snow and wind particle effects from game events. Subscribe
 * hooks each handler to Events; reset, revive and observe all lead into OnReset, which snaps the
 * camera onto the marker and seeds the control shift. After that, Update either follows the marker
 * each frame or, in the OBSERVE state, moves forward on its own. Tween work goes through the
 * Entity base helpers, and OnReset, StopParticle and OnBoostCollected all settle Field at the same
 * resting value of 60.
 */
using DG.Tweening;
using Telretor.Application.Managers;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class MainCamera : Entity
    {
        public ParticleSystem snowParticle;
        public ParticleSystem windParticle;
        
        private Camera cam;
        
        public RenderTexture shareRenderTexture;
        
        /// <summary>
        /// Negative, so the camera stays behind the marker.
        /// </summary>
        [Range(-20, -1)]
        public float offsetZ = -11.5f;

        protected override void Awake()
        {
            base.Awake();

            cam = GetComponent<Camera>();
            // Starting pose before any marker exists: 6 up, 5 back, pitched 20 degrees about x.
            cam.transform.position = new Vector3(0, 6, -5);
            cam.transform.eulerAngles = new Vector3(20, 0, 0);
        }

        public override void Subscribe()
        {
            Events.Reset += OnReset;
            Events.ReviveSuccess += OnReset;
            Events.Menu += OnMenu;
            Events.Pause += OnPause;
            Events.Resume += OnResume;
            Events.Game += OnGame;
            Events.Finish += OnFinish;
            Events.Complete += OnComplete;
            Events.GameOver += OnGameOver;
            Events.Lose += OnLose;
            Events.GameShow += OnGameShow;
            Events.GameHide += OnGameHide;
            Events.Gate += OnGate;
            Events.CameraColorSchemaChanged += OnCameraColorSchemaChanged;
            Events.BoostCollected += OnBoostCollected;
            Events.BotBoost += OnBotBoost;
            Events.Observe += OnObserve;
            Events.Tutorial += OnTutorial;
        }

        public override void Unsubscribe()
        {
        }

        /// <summary>
        /// Coming back from OBSERVE, snow is prewarmed with Simulate(10) and restarted at normal
        /// speed, but it is cleared again whenever GeneratorManager.winter is false, so the second
        /// check wins.
        /// </summary>
        private void OnTutorial(int param) { if (StatesManager.previousState == StatesManager.State.OBSERVE)
            {
                snowParticle.playbackSpeed = 1;
                snowParticle.Simulate(10);
                snowParticle.Play();
            }
            if (GeneratorManager.winter == false)
            {
                snowParticle.Clear();
                snowParticle.Stop();
            }
        }

        private void OnObserve(int param)
        {
            // Keeps the snow emitter 60 units ahead of the camera's current z; OnGame does the
            // same, while OnLose and OnComplete move it 20 units behind.
            snowParticle.transform.position = new Vector3(0f, 13f, transform.position.z + 60f);

			// Parks the camera at z 0 first, because OnReset only moves it onto the marker when a
			// marker exists.
			SetPositionZ(0);
            OnReset();
        }

        private void OnPause()
        {
            // Zero playback speed freezes both effects in place; OnResume restores only tweens,
            // and OnGame sets the speeds back to 1.
            windParticle.playbackSpeed = 0;
            snowParticle.playbackSpeed = 0;
            PauseTweens();
        }

        private void OnResume()
        {
            ResumeTweens();
        }

        private void OnGame(int parameter)
        {
            snowParticle.transform.position = new Vector3(0f, 13f, transform.position.z + 60f);
            windParticle.playbackSpeed = 1;
            snowParticle.playbackSpeed = 1;
        }

        private void OnCameraColorSchemaChanged(Color color)
        {
            // The event can arrive before Awake has cached the camera, so the camera is fetched on
            // demand.
            if (cam == null)
            {
                cam = GetComponent<Camera>();
            }

            cam.backgroundColor = color;
        }

        private void OnBotBoost()
        {
        }

        private void OnBoostCollected()
        {
            // Each Sequence pairs a ramp over boostAccelerationTime with a return over boostTime:
            // Field goes to 75 and back to 60, wind start speed goes 0 to 600 to 0, and emission
            // goes 0 to 60 to 0.
            Sequence(
                Field(SettingsManager.application.boostAccelerationTime, 75),
                Field(SettingsManager.application.boostTime, 60));

            Sequence(
                Value(SettingsManager.application.boostAccelerationTime, 0f, 600f, parameter => { windParticle.startSpeed = parameter; }),
                Value(SettingsManager.application.boostTime, 600f, 0f, parameter => { windParticle.startSpeed = parameter; }));

            Sequence(
                Value(SettingsManager.application.boostAccelerationTime, 0f, 60f, parameter => { windParticle.emissionRate = parameter; }),
                Value(SettingsManager.application.boostTime, 60f, 0f, parameter => { windParticle.emissionRate = parameter; }));
        }

        private void OnGate()
        {
            // The +2 and -2 moves cancel, so after the 0.5 hold the camera ends where it began.
            Sequence(
                MoveBy(0.5f, 0, 2).SetEase(Ease.InOutCubic),
                Delay(0.5f),
                MoveBy(1.5f, 0, -2).SetEase(Ease.InOutCubic));
        }

        private void OnLose(int parameter)
        {
            snowParticle.transform.position = new Vector3(0f, 13f, transform.position.z - 20f);
            StopParticle();
            // The position is captured before the shake so that the Finish callback can put the
            // camera back exactly; a parameter of 0 skips the shake altogether.
            var x = GetPositionX();
            var y = GetPositionY();
            var z = GetPositionZ();
            if (parameter == 0) return;

            Sequence(
                Shake(0.3f, 1.5f, 40, 40, true),
                Delay(0.1f),
                Finish(() => { SetPosition(x, y, z); }),
                Name("shake"));
        }

        private void OnFinish(int parameter)
        {
            StopParticle();
        }

        private void OnComplete(int parameter)
        {
            StopParticle();
            snowParticle.transform.position = new Vector3(0f, 13f, transform.position.z - 20f);
        }

        private void OnGameOver(int parameter)
        {
            StopParticle();
        }

        private void StopParticle()
        {
            // Kills running tweens, shuts off wind emission and eases Field back to the resting 60
            // with a duration argument of 1.
            StopTweens(false);
            windParticle.emissionRate = 0;
            Sequence(Field(1, 60));
        }

        private void OnMenu(int parameter)
        {
            ResetToZero();
        }

        protected virtual void OnGameShow()
        {
            Create(true);
            if (GeneratorManager.schemeIndex != 8)
            {
                snowParticle.Clear();
                snowParticle.Stop();
            }
        }

        protected virtual void OnGameHide()
        {
            Destroy();
        }

        private void ResetToZero()
        {
            // With the default offsetZ of -11.5, the camera lands at (0, 6, -11.5).
            transform.position = new Vector3(0, 6, offsetZ);
        }

        private void OnReset()
        {
            // Only scheme 8 keeps snow, prewarmed by 10 seconds so it appears already falling;
            // every other scheme clears it.
            if (GeneratorManager.schemeIndex == 8)
            {
                snowParticle.Simulate(10);
                snowParticle.Play();
            }
            else
            {
                snowParticle.Clear();
                snowParticle.Stop();
            }
            StopTweens(false);
            SetField(60);
            windParticle.emissionRate = 0;
            windParticle.Clear();
            SetPositionY(6);

            if (MarkerManager.Instance.marker != null)
            {
                // With offsetZ -11.5 and the marker at z 40, the camera lands at z 28.5. The shift
                // is seeded with the marker's x so that Update's follow starts there without a
                // jump.
                transform.position = new Vector3(MarkerManager.Instance.marker.transform.position.x, transform.position.y, MarkerManager.Instance.marker.transform.position.z + offsetZ);
                if (ControlManager.control)
                {
                    ControlManager.control.shift = MarkerManager.Instance.marker.transform.position.x;
                }
            }
        }

        protected override void Update()
        {
            if (StatesManager.currentState == StatesManager.State.OBSERVE)
            {
                // Advances cameraSpeed units per second and broadcasts the new z through
                // OnCameraMove.
                SetPositionZ(GetPositionZ() + SettingsManager.application.cameraSpeed * Time.deltaTime);
                Events.OnCameraMove(transform.position.z);
            }
            else
            {
                // Without a marker there is nothing to follow, so the camera holds still.
                if (MarkerManager.Instance.marker == null)
                {
                    return;
                }
                switch (StatesManager.currentState)
                {
                    case StatesManager.State.MENU:
                    case StatesManager.State.TUTORIAL:
                    case StatesManager.State.GAME:
                        // x follows the control shift clamped to [-6, 6] (a shift of 8 gives 6),
                        // and z trails the joints by offsetZ; states not listed leave the camera
                        // where it is.
                        transform.position = new Vector3
                        (
                            Mathf.Clamp(ControlManager.control.GetShift(), -6f, 6f),
                            transform.position.y,
                            MarkerManager.Instance.joints.transform.position.z + offsetZ
                        );
                        break;
                }
            }
        }
    }
}
