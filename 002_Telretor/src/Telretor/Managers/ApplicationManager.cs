/*
 * Boots the program from a scene object: Awake subscribes this node's lifecycle handlers,
 * initializes the platform services and managers in a fixed order, then raises ApplicationLoaded,
 * and Start raises ApplicationStarted. Unity's pause callback is turned into ApplicationPaused or
 * ApplicationResumed, which freeze and restore Time.timeScale, and every frame raises
 * ApplicationUpdated.
 */
using UnityEngine;

namespace Telretor.Managers
{
	public class ApplicationManager : Entities.Node
	{
		#region Awake

		protected override void Awake()
		{
			base.Awake();

			// Subscribing first attaches this node's handlers before ApplicationLoaded is raised
			// at the end of Awake.
			Subscribe();

			Platform.Settings.Initialize();
			Platform.Facebook.Initialize();
			Platform.Firebase.Initialize();
			Platform.GameAnalytics.Initialize();
			Platform.Purchases.Initialize();
			Platform.Tenjin.Initialize();
			Platform.Ad.Initialize();

			// PrefabsManager goes before PoolsManager, which builds its pools from the loaded
			// prefabs, and must precede ApplicationLoaded so its handler is attached in time.
			PrefabsManager.Initialize();
			CameraManager.Initialize();
			StorageManager.Initialize();
			RewardsManager.Initialize();
			PresentManager.Initialize();
			MaterialsManager.Initialize();
			MeshesManager.Initialize();
			PoolsManager.Initialize();
			ScenesManager.Initialize();

			Events.OnApplicationLoaded();
		}

		#endregion

		#region Start

		protected override void Start()
		{
			base.Start();

			Events.OnApplicationStarted();
		}

		#endregion

		#region Subscriptions

		public override void Subscribe()
		{
			base.Subscribe();

            #region Actions

			Events.ApplicationLoaded += OnApplicationLoaded;
			Events.ApplicationStarted += OnApplicationStarted;
			Events.ApplicationFinished += OnApplicationFinished;

			Events.ApplicationPaused += OnApplicationPaused;
			Events.ApplicationResumed += OnApplicationResumed;

			#endregion
		}

		public override void Unsubscribe()
		{
			base.Unsubscribe();
		}

		#endregion

		#region MonoBehaviour

		protected override void OnCreate()
		{
			base.OnCreate();

			HideInHierarchy();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		#endregion

		#region MonoBehaviours

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		protected override void OnDisable()
		{
			base.OnDisable();
		}

		#endregion

		#region Events

		protected virtual void OnApplicationLoaded() { }

		protected virtual void OnApplicationStarted()
		{
			// NotificationsManager initializes here, while ApplicationStarted is raised, and handles
			// that start itself.
			NotificationsManager.Initialize();
		}

		protected virtual void OnApplicationFinished() { }

		protected virtual void OnApplicationResumed()
		{
			// Sets scaled time back to 1, discarding any other scale that was in use before the
			// pause.
			Time.timeScale = 1;
		}

		protected virtual void OnApplicationPaused(bool audio)
		{
			// A timeScale of 0 stops scaled time, though Update keeps running and
			// ApplicationUpdated is still raised.
			Time.timeScale = 0;
		}

		/// <summary>
		/// Unity calls this with true on pause and false on resume; the paused event is raised with
		/// its default flag, false.
		/// </summary>
		void OnApplicationPause(bool state)
		{
			if (state)
				Events.OnApplicationPaused();
			else
				Events.OnApplicationResumed();
		}

		#endregion

		#region Updates

		protected override void Update()
		{
			Events.OnApplicationUpdated();
		}

		#endregion
	}
}
