/*
 * Drives the player's pen: a marker body tied by a configurable joint and a spring joint to an
 * anchors object, which FixedUpdate pushes forward along Z while the game state is GAME and state
 * is MOVING. Game events rebuild the pen with DestroyMarker then CreateMarker, which places it at
 * Z 0 after a reset or at reviveZ otherwise, then applies the skin and hat. Speed grows with
 * distance from reviveZ and also sets spring and damper stiffness, and the Boost and BotBoost
 * tweens add extra speed through boostSpeed. Sideways anchor motion drives a looped scratch sound,
 * and on lose the joints are removed and the body is thrown.
 */
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Managers;
using Telretor.Application.Entities;
using Telretor.Audio;

namespace Telretor.Application.Managers
{
	public class MarkerManager : Node
	{
		public GameObject markerPrefab;
		public GameObject jointsAnchorsPrefab;
		public GameObject trailPrefab;
		public Marker marker;
		public Node joints;
		public TrailRenderer trail;
		public Node hat;
		/// <summary>
		/// STAY holds the anchors still, MOVING lets FixedUpdate advance them, and LOSE is set once
		/// OnLose has cut the joints.
		/// </summary>
		public enum State { STAY, MOVING, LOSE }
		public State state = State.STAY;
		/// <summary>
		/// Z of the anchors when the run was lost; a pen rebuilt while isReset is false starts
		/// here, and the speed ramp in FixedUpdate counts distance from it.
		/// </summary>
		public static float reviveZ = 0;
		public bool isHighAccuracy = false;

		/// <summary>
		/// While true, CreateMarker places the pen at the origin and UpdateSkin draws a new random
		/// skin index; OnGame and the first random draw clear it, and OnReset and a return from the
		/// store set it again.
		/// </summary>
		private bool isReset = true;

		/// <summary>
		/// Looped scratch sound taken from the pool when sound is enabled; it is null after sound
		/// is disabled, and FixedUpdate checks for that before using it.
		/// </summary>
		private Telretor.Audio.Entities.Node audioTexture;
		/// <summary>
		/// X movement of the anchors during the last moving physics step, used for the sound's
		/// pitch and volume.
		/// </summary>
		public float jointsXDelta;
		private Vector3 jointsPreviousPosition;

		/// <summary>
		/// Next Z at which a visibility check is raised; whenever the camera or marker reaches it,
		/// it moves distance further ahead, so reaching 10.3 with distance 10 sets it to 20.3.
		/// </summary>
		private float targetZ = 10f;
		private float distance = 10f;

		/// <summary>
		/// Index into ItemManager.unlockItems for the random skin, or -1 when the passed item is
		/// used; UpdateSkin saves it to ItemManager and PlayerPrefs.
		/// </summary>
		public int randomMarker = 0;

		private Vector3 previousMarkerPosition;
		public static MarkerManager Instance;

		private Telretor.Application.Entities.Eraser eraser;

		/// <summary>
		/// Extra speed added to markerSpeed each moving step; both boost tweens write it and
		/// OnReset puts it back to 0.
		/// </summary>
		private float boostSpeed = 0f;
		Tween boost, botBoost;

		/// <summary>
		/// Registers this object as the single Instance and subscribes to game, sound and camera
		/// events; the closing OnSoundEnabled call creates the scratch sound at startup when sound
		/// is already on.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			Instance = this;

			Telretor.Application.Events.Pause += OnPause;

			Telretor.Application.Events.Menu += OnMenu;
			Telretor.Application.Events.Lose += OnLose;
			Telretor.Application.Events.Game += OnGame;
			Telretor.Application.Events.Reset += OnReset;
			Telretor.Application.Events.Revive += OnRevive;
			Telretor.Application.Events.GameOver += OnGameOver;
			Telretor.Application.Events.Finish += OnFinish;
			Telretor.Application.Events.Tutorial += OnTutorial;
			Events.ReviveSuccess += OnReviveSuccess;

			Events.ApplicationStarted += OnApplicationStarted;
			Events.SoundEnabled += OnSoundEnabled;
			Events.SoundDisabled += OnSoundDisabled;
			
			Events.CameraMove += OnCameraMove;
			Events.Observe += OnObserve;

			OnSoundEnabled();
		}

		/// <summary>
		/// Moves the visibility target back to its start and rebuilds the pen, but only when a pen
		/// already exists.
		/// </summary>
		private void OnObserve(int param)
		{
			targetZ = 10f;

			if (marker != null)
			{
				DestroyMarker();
				CreateMarker();
			}
		}

		/// <summary>
		/// Same stepping rule as in Update, driven by the camera's Z instead of the marker's.
		/// </summary>
		private void OnCameraMove(float cameraZ)
		{
			if(cameraZ >= targetZ)
			{
				targetZ = cameraZ + distance;

				Events.OnCheckVisibility(cameraZ);
			}
		}

		/// <summary>
		/// The loop starts at volume 0 so it stays silent until FixedUpdate raises the volume while
		/// moving; only the ENABLED state creates it.
		/// </summary>
		private void OnSoundEnabled()
		{
			switch (Sound.state)
			{
				case Sound.State.ENABLED:
					audioTexture = PoolsManager.CreateElement<Telretor.Audio.Entities.Sound>();
					audioTexture.source.playOnAwake = false;
					audioTexture.source.loop = true;
					audioTexture.source.clip = SettingsManager.sound.markerTexture.clip;
					audioTexture.source.volume = 0f;
					audioTexture.source.Play();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Setting timeScale to 0 freezes the boost tweens without killing them, so OnGame resumes
		/// them where they stopped by setting it back to 1.
		/// </summary>
		private void OnPause()
		{
			if (boost != null)
			{
				boost.timeScale = 0f;
			}

			if (botBoost != null)
			{
				botBoost.timeScale = 0f;
			}

			marker.PauseTween();
		}

		private void OnSoundDisabled()
		{
			audioTexture = null;
		}

		private void OnApplicationStarted()
		{
		}

		/// <summary>
		/// In random mode one unlocked item is drawn once per reset and reused across rebuilds;
		/// otherwise the passed item gives mesh and texture while the ink color comes from
		/// ItemManager.current. Body index 0 gets a cap and a texture, any other body loses the cap
		/// and has its texture cleared. The ink color tints the cap, the drawing element and the
		/// trail, whose end color keeps the same hue at alpha 0 so it fades out.
		/// </summary>
		private void UpdateSkin(ItemManager.DBItem dbItem)
		{
			if(ItemManager.Random)
			{
				if(isReset)
				{
					randomMarker = Random.Range(0, ItemManager.unlockItems.Count);
					isReset = false;
				}

				if(ItemManager.unlockItems[randomMarker].bodyIndex == 0)
				{
					marker.capRenderer.Create(true);
					marker.bodyRenderer.SetTexture("Markers/" + ItemManager.unlockItems[randomMarker].texture);
					marker.bodyRenderer.SetRotationY(Math.Random(0, 360));
				}
				else
				{
					marker.capRenderer.Destroy();
					marker.bodyRenderer.SetTexture(string.Empty);
				}

				Color color;

				ColorUtility.TryParseHtmlString(ItemManager.unlockItems[randomMarker].inkhex, out color);

				marker.capRenderer.GetComponent<Vertex>().SetColor(color);
				marker.drawElementRenderer.GetComponent<Vertex>().SetColor(color);
				trail.GetComponent<TrailRenderer>().startColor = new Color(color.r, color.g, color.b, color.a);
				trail.GetComponent<TrailRenderer>().endColor = new Color(color.r, color.g, color.b, 0f);

				marker.bodyRenderer.SetMesh("character-body." + ItemManager.unlockItems[randomMarker].bodyIndex);
			}
			else
			{
				randomMarker = -1;

				if(dbItem.bodyIndex == 0)
				{
					marker.capRenderer.Create(true);
					marker.bodyRenderer.SetTexture("Markers/" + dbItem.texture);
				}
				else
				{
					marker.capRenderer.Destroy();
					marker.bodyRenderer.SetTexture(string.Empty);
				}

				Color color = new Color();
				
				ColorUtility.TryParseHtmlString(ItemManager.current.inkhex, out color);
				
				marker.capRenderer.GetComponent<Vertex>().SetColor(color);
				marker.drawElementRenderer.GetComponent<Vertex>().SetColor(color);
				trail.GetComponent<TrailRenderer>().startColor = new Color(color.r, color.g, color.b, color.a);
				trail.GetComponent<TrailRenderer>().endColor = new Color(color.r, color.g, color.b, 0f);

				marker.bodyRenderer.SetMesh("character-body." + dbItem.bodyIndex);
			}

			ItemManager.RandomMarker = randomMarker;

			PlayerPrefs.SetInt("RandomMarker", randomMarker);

			UpdateHat();
		}

		/// <summary>
		/// Replaces any current hat with the prefab from Resources "Hats/" named by the chosen
		/// item, parented to the marker and placed at its position; an item whose hat is null gets
		/// no hat.
		/// </summary>
		private void UpdateHat()
		{
			if (hat != null)
			{
				Destroy(hat.gameObject);
			}

			if (randomMarker == -1)
			{
				if (ItemManager.current.hat == null)
				{
					return;
				}

				hat = Instantiate<GameObject>(Resources.Load<GameObject>("Hats/" + ItemManager.current.hat)).GetComponent<Node>();
				hat.transform.parent = marker.transform;
				hat.transform.localPosition = new Vector3(0, 0, 0);
				hat.transform.position = new Vector3(marker.transform.position.x, marker.transform.position.y, marker.transform.position.z);
			}
			else if (randomMarker >= 0)
			{
				if (ItemManager.unlockItems[randomMarker].hat == null)
				{
					return;
				}

				hat = Instantiate<GameObject>(Resources.Load<GameObject>("Hats/" + ItemManager.unlockItems[randomMarker].hat)).GetComponent<Node>();
				hat.transform.parent = marker.transform;
				hat.transform.localPosition = new Vector3(0, 0, 0);
				hat.transform.position = new Vector3(marker.transform.position.x, marker.transform.position.y, marker.transform.position.z);
			}
		}

		/// <summary>
		/// Skipped in OBSERVE. When level distance progress reaches 1 the pen stops and boost
		/// particles turn off, then the state becomes COMPLETE if BotsManager.playerPosition is 1,
		/// else MISSION.
		/// </summary>
		private void CheckLevelProgress()
		{
			if (StatesManager.currentState == StatesManager.State.OBSERVE)
			{
				return;
			}

			if (LevelsManager.GetLevelDistanceProgress() >= 1f)
			{
				state = State.STAY;
				marker.boostParticle.emissionRate = 0f;

				if(BotsManager.playerPosition == 1)
				{
					StatesManager.ChangeState(StatesManager.State.COMPLETE);
				}
				else
				{
					StatesManager.ChangeState(StatesManager.State.MISSION);
				}
			}
		}

		private void OnTutorial(int parameter)
		{
			state = State.STAY;
		}

		private void OnRevive(int parameter)
		{
			state = State.STAY;
		}

		private void OnFinish(int parameter)
		{
			state = State.STAY;
		}

		/// <summary>
		/// A return from TUTORIAL leaves the pen untouched; a return from STORE sets isReset so the
		/// rebuilt pen starts at the origin with a new random skin.
		/// </summary>
		private void OnMenu(int parameter)
		{
			if (StatesManager.previousState == StatesManager.State.TUTORIAL)
			{
				return;
			}

			if (StatesManager.previousState == StatesManager.State.STORE)
			{
				isReset = true;
			}

			state = State.STAY;
			DestroyMarker();
			CreateMarker();
		}

		private void OnGameOver(int parameter)
		{
			state = State.STAY;
		}

		/// <summary>
		/// Plays or stops the scratch loop by sound state, starts movement, and clears isReset so
		/// later rebuilds start at reviveZ; paused boost tweens and the marker tween resume.
		/// </summary>
		private void OnGame(int parameter)
		{
			switch (Sound.state)
			{
				case Sound.State.ENABLED:
					if (audioTexture)
					{
						audioTexture.source.Play();
					}
					break;
				default:
					if (audioTexture)
					{
						audioTexture.source.Stop();
					}
					break;
			}

			state = State.MOVING;

			isReset = false;

			if(boost != null)
			{
				boost.timeScale = 1f;
			}

			if(botBoost != null)
			{
				botBoost.timeScale = 1f;
			}

			if (marker != null)
			{
				marker.UnPauseTween();
			}
		}

		/// <summary>
		/// reviveZ and isReset are set before CreateMarker so the new pen starts at Z 0 with a
		/// fresh random skin, and the speed ramp counts from 0 again.
		/// </summary>
		private void OnReset()
		{
			reviveZ = 0;
			targetZ = 10f;
			isReset = true;

			DestroyMarker();
			previousMarkerPosition = Vector3.zero;
			state = State.STAY;
			CreateMarker();
			boostSpeed = 0f;

			boost?.Kill();
			botBoost?.Kill();
		}

		/// <summary>
		/// The anchors' Z becomes the revive point and the new start of the speed ramp. With the
		/// joints gone, the body is made lighter, loses drag and is thrown along (0, 0.5, 1) times
		/// 6, that is velocity (0, 3, 6), spinning at (0, 3, 3).
		/// </summary>
		private void OnLose(int parameter)
		{
			marker.Lose();
			reviveZ = Instance.joints.transform.position.z;
			targetZ = reviveZ + distance;
			
			state = State.LOSE;

			RemoveJointsFromMarker();

			Rigidbody markerRigidbody = marker.GetComponent<Rigidbody>();

			markerRigidbody.mass /= 3;
			markerRigidbody.drag = 0;
			markerRigidbody.angularDrag = 0;
			markerRigidbody.velocity = (Vector3.forward + (Vector3.up / 2f)) * 6;

			markerRigidbody.angularVelocity = (Vector3.forward + (Vector3.up)) * 3;
		}

		/// <summary>
		/// Removing both joints frees the body from the anchors, and gravity then lets it fall.
		/// </summary>
		private void RemoveJointsFromMarker()
		{
			Destroy(marker.GetComponent<ConfigurableJoint>());
			Destroy(marker.GetComponent<SpringJoint>());

			marker.GetComponent<Rigidbody>().useGravity = true;
		}

		/// <summary>
		/// Does nothing while a marker exists, so callers run DestroyMarker first. The anchors
		/// prefab must have a child with its own child, since the configurable joint connects to
		/// the first child and the spring joint to that child's first child. Spring and damper
		/// start at their minimums and FixedUpdate raises them with speed.
		/// </summary>
		private void CreateMarker()
		{
			if(marker != null)
			{
				return;
			}

			marker = Instantiate(markerPrefab).GetComponent<Marker>();
			marker.GetComponent<Rigidbody>().velocity = Vector3.zero;
			joints = Instantiate(jointsAnchorsPrefab).GetComponent<Node>();
			trail = Instantiate(trailPrefab).GetComponent<TrailRenderer>();
			trail.alignment = LineAlignment.TransformZ;
			trail.transform.eulerAngles = new Vector3(90, 0, 0);
			trail.startColor = new Color();
			trail.time = 500;

			Vector3 position;

			if (isReset)
			{
				position = new Vector3(0, 0f, 0);
			}
			else
			{
				position = new Vector3(0, 0f, reviveZ);
			}

			marker.transform.position = position;
			joints.transform.position = position;
			trail.transform.position = joints.transform.position;

			eraser = PoolsManager.CreateElement<Eraser>();
			eraser.transform.position = joints.transform.position;
			eraser.gameObject.SetActive(false);

			marker.GetComponent<ConfigurableJoint>().connectedBody = joints.transform.GetChild(0).GetComponent<Rigidbody>();
			marker.GetComponent<SpringJoint>().connectedBody = joints.transform.GetChild(0).GetChild(0).GetComponent<Rigidbody>();

			SpringJoint springJoint = marker.GetComponent<SpringJoint>();
			if (springJoint)
			{
				springJoint.spring = SettingsManager.application.minSpring;
				springJoint.damper = SettingsManager.application.minDamper;
			}

			// Scheme index 7 switches to the eraser through StartBonus before the skin is applied.
			if (GeneratorManager.schemeIndex == 7)
			{
				StartBonus();
			}

			UpdateSkin(ItemManager.current);

			// On a bonus level the marker takes bonus mode and the hat that UpdateSkin just
			// created is removed again.
			if (PatternManager.isBonusLevel)
			{
				marker.SetBonusMode();

				if (hat)
				{
					Destroy(hat.gameObject);
				}
			}	
			else
			{
				marker.ResetMode();
			}
		}

		public void Boost()
		{
			// Speed rises from 0 to boostSpeed, then falls back to 0. A new call kills the old
			// tween, so only one writes boostSpeed.
			boost?.Kill();
			boost = this.Sequence(new Tween[]
								{
									this.Value(SettingsManager.application.boostAccelerationTime, 0, SettingsManager.application.boostSpeed, parameter => { boostSpeed = parameter; }),
									this.Value(SettingsManager.application.boostTime, SettingsManager.application.boostSpeed, 0, parameter => { boostSpeed = parameter; })
								});
		}

		/// <summary>
		/// Same rise and fall as Boost but peaking at half the boost speed, on its own tween that
		/// writes the same boostSpeed field.
		/// </summary>
		public void BotBoost()
		{
			botBoost?.Kill();
			botBoost = this.Sequence(new Tween[]
								{
									this.Value(SettingsManager.application.boostAccelerationTime, 0, SettingsManager.application.boostSpeed / 2f, parameter => { boostSpeed = parameter; }),
									this.Value(SettingsManager.application.boostTime, SettingsManager.application.boostSpeed / 2f, 0, parameter => { boostSpeed = parameter; })
								});
		}

		/// <summary>
		/// Since isReset is false after a game, CreateMarker puts the rebuilt pen at the reviveZ
		/// recorded in OnLose; the sound is silenced until movement restarts.
		/// </summary>
		public void OnReviveSuccess()
		{
			jointsXDelta = 0;
			DestroyMarker();
			CreateMarker();
			// The new anchor position is kept so the first frame after revive shows no sideways
			// jump in the scratch sound.
			jointsPreviousPosition = joints.transform.position;
			ResetMarkerTextureSound();
		}

		/// <summary>
		/// Destroys each piece that exists; only the marker reference is set to null, and that
		/// reference is what CreateMarker checks.
		/// </summary>
		public void DestroyMarker()
		{
			if (marker != null)
			{
				Destroy(marker.gameObject);
				marker = null;
			}

			if (joints != null)
			{
				Destroy(joints.gameObject);
			}

			if (trail != null)
			{
				Destroy(trail.gameObject);
			}

			if (hat != null)
			{
				Destroy(hat.gameObject);
			}

			if(eraser != null)
			{
				eraser.Destroy();
			}
		}

		/// <summary>
		/// Volume 0 and pitch 1 keep the loop running but silent and neutral.
		/// </summary>
		private void ResetMarkerTextureSound()
		{
			if (audioTexture)
			{
				audioTexture.source.volume = 0f;
				audioTexture.source.pitch = 1f;
			}
		}

		/// <summary>
		/// In GAME or OBSERVE, non-bonus levels keep spawning the table and steps; in GAME the
		/// marker's Z raises visibility checks by the same rule as OnCameraMove.
		/// </summary>
		protected override void Update()
		{
			base.Update();

			if(marker == null)
			{
				return;
			}

			if(StatesManager.currentState == StatesManager.State.GAME || StatesManager.currentState == StatesManager.State.OBSERVE)
			{
				if(!PatternManager.isBonusLevel)
				{
					PatternManager.SpawnTable();
					PatternManager.SpawnStep(10);
				}
			}

			if(StatesManager.currentState == StatesManager.State.GAME)
			{
				if (marker.transform.position.z >= targetZ)
				{
					targetZ = marker.transform.position.z + distance;
	
					Events.OnCheckVisibility(marker.transform.position.z);
				}
			}

		}

		protected override void FixedUpdate()
		{
			base.FixedUpdate();

			if(Instance == null)
			{
				return;
			}

			// Speed is start + (finish - start) * (anchors Z - reviveZ) / maxSpeedDistance,
			// clamped between start and finish. With start 5, finish 10 and maxSpeedDistance 100,
			// anchors 40 past reviveZ give 5 + 5 * 0.4 = 7, and beyond 100 the speed stays at 10.
			var applicationSettings = SettingsManager.application;

			//SpeedUpdate
			applicationSettings.markerSpeed = Mathf.Clamp(
															applicationSettings.markerStartSpeed + (applicationSettings.markerFinishSpeed - applicationSettings.markerStartSpeed) * (Instance.joints.GetPositionZ() - reviveZ) / applicationSettings.maxSpeedDistance,
															applicationSettings.markerStartSpeed,
															applicationSettings.markerFinishSpeed);

			// The spring fraction is (markerSpeed - start) / (finish - start), with finish taken
			// from markerEasyMaxSpeed up to level 2; spring and damper move from min to max by
			// that fraction, so speed 7 between 5 and 10 gives 0.4 of each range.
			if(StatesManager.currentState == StatesManager.State.GAME && Instance.joints != null)
            {
				float markerStartSpeed = applicationSettings.markerStartSpeed;
				float markerFinishSpeed = CounterManager.values.level > 2 ? applicationSettings.markerFinishSpeed : SettingsManager.application.markerEasyMaxSpeed;

				float speedRange = markerFinishSpeed - markerStartSpeed;

				float result = (applicationSettings.markerSpeed - markerStartSpeed) / speedRange;

				SpringJoint springJoint = marker.GetComponent<SpringJoint>();

				float springRange = SettingsManager.application.maxSpring - SettingsManager.application.minSpring;
				float damperRange = SettingsManager.application.maxDamper - SettingsManager.application.minDamper;

				if (springJoint)
				{
					springJoint.spring = SettingsManager.application.minSpring + springRange * result;
					springJoint.damper = SettingsManager.application.minDamper + damperRange * result;
				}

				// Casts a ray from 1 unit above the anchors downward for 5 units against the
				// Ground layer; no hit means the pen left the ground and the state becomes LOSE.
				if (StatesManager.currentState == StatesManager.State.GAME && !Physics.Raycast(joints.transform.position + Vector3.up, Vector3.down, out RaycastHit hit, 5f, 1 << LayerMask.NameToLayer("Ground")))
				{
					StatesManager.ChangeState(StatesManager.State.LOSE);
				}
			}

			if (StatesManager.currentState == StatesManager.State.GAME)
            {
				if(joints == null)
                {
					return;
                }

				// Each moving step checks the level end, advances the anchors by (markerSpeed +
				// boostSpeed) * deltaTime, keeps the trail on the anchors at height 0.06 and puts
				// the eraser ahead of the marker by 0.02 * markerSpeed.
				if (state == State.MOVING)
				{
					CheckLevelProgress();

					joints.SetPositionZ(joints.GetPositionZ() + (SettingsManager.application.markerSpeed + boostSpeed) * Time.deltaTime);

					trail.transform.position = new Vector3(joints.transform.position.x, 0.06f, joints.transform.position.z);
					eraser.transform.position = new Vector3(marker.transform.position.x, 0.06f, marker.transform.position.z + (0.02f * SettingsManager.application.markerSpeed));

					Vector3 jointsDelta = joints.transform.position - jointsPreviousPosition;
					jointsXDelta = jointsDelta.x;
					jointsPreviousPosition = joints.transform.position;

					// A sideways step of 0.5 gives pitch 1.4 and volumeDelta 0.2, adding Lerp(0,
					// 0.6, 0.2) = 0.12 to the base volume; volumeDelta is clamped to 0..0.6.
					float volumeDelta = (Mathf.Abs(jointsXDelta) * 0.8f) / 2f;
					volumeDelta = Mathf.Clamp(volumeDelta, 0f, 0.6f);

					if (audioTexture != null)
					{
						audioTexture.source.pitch = 1f + (Mathf.Abs(jointsXDelta) * 0.8f);
						audioTexture.source.volume = SettingsManager.sound.markerTexture.volume + Mathf.Lerp(0f, 0.6f, volumeDelta);
					}

					if (hat != null)
					{
						// The hat turns 75 degrees per second around Y.
						hat.transform.Rotate(0, 75f * Time.deltaTime, 0);
					}
				}
				else
				{
					ResetMarkerTextureSound();
				}

			}
            else if(StatesManager.currentState == StatesManager.State.TUTORIAL)
			{
				ResetMarkerTextureSound();

				if (hat != null)
				{
					hat.transform.Rotate(0, 75f * Time.deltaTime, 0);
				}
			}
			else
			{
				ResetMarkerTextureSound();
			}

		}

		/// <summary>
		/// Swaps the normal trail for the eraser's trail and resets sideways tracking to the
		/// current anchor position, so the first moving step reports no jump.
		/// </summary>
		public void StartBonus()
		{
			marker.SetBonusMode();

			trail.enabled = false;

			eraser.gameObject.SetActive(true);
			eraser.SetRotationY(0);

			eraser.EnableTrail();

			jointsXDelta = 0;
			jointsPreviousPosition = joints.transform.position;
		}
	}
}
