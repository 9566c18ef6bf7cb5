/*
 * Schedules notifications from the config read from Resources Json/structure.notifications:
 * Initialize loads it, connects right away when start is set, and subscribes to pause and resume.
 * On each pause Platform.Notifications is reset and new notifications are created for the present,
 * the rewards and each active custom category; on resume it is reset again.
 */
using UnityEngine;

namespace Telretor.Managers
{
	public static class NotificationsManager
	{
		#region Attributes

		/// <summary>
		/// One notification setting: whether it is used, its message text and, for custom entries,
		/// a time offset added to Times.Now().
		/// </summary>
		[System.Serializable]
		public class CategoryData
		{
			public bool active;
			public string text;
			public int time;
		}

		#endregion

		#region Attributes

		[System.Serializable]
		public class Data
		{
            public bool start;

			public CategoryData present;
			public CategoryData rewards;

            public CategoryData[] notifications;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Filled by Initialize, which is also what attaches the handlers that read it.
		/// </summary>
		private static Data data;
		
		#endregion

		#region Methods
		public static void Initialize()
		{
			data = Json.Get<Data>("structure.notifications");

			Subscribe();
		}
		#endregion

		#region Subscriptions

		static void Subscribe()
		{
			// Initialize runs while ApplicationStarted is being raised, so a handler added now would
			// miss it: the start is handled here instead.
			OnApplicationStarted();
			Events.ApplicationPaused += OnApplicationPaused;
			Events.ApplicationResumed += OnApplicationResumed;
		}

		static void Unsubscribe() { }

		#endregion

		#region Events

		static void OnApplicationStarted()
		{
			if (data.start)
				Platform.Notifications.Connect();
		}

		static void OnApplicationPaused(bool audio)
		{
            Platform.Notifications.Reset();

            if (data.present.active)
            {
                // Only a present in WAITING or NONE state gets a notification, timed by
                // PresentManager.GetTime() as given; other states schedule nothing.
                switch (PresentManager.GetState())
                {
                    case PresentManager.State.WAITING:
                    case PresentManager.State.NONE:
                        {
                            Platform.Notifications.Create(data.present.text, PresentManager.GetTime());

                            break;
                        }
                }
            }

            if (data.rewards.active)
			{
				// Same rule as for the present, with the time taken from RewardsManager.GetTime().
				switch (RewardsManager.GetState())
				{
                    case RewardsManager.State.WAITING:
					case RewardsManager.State.NONE:
				    {
						Platform.Notifications.Create(data.rewards.text, RewardsManager.GetTime());

				        break;
				    }
				}
			}

            // Custom entries use a relative offset, e.g. time 600 is scheduled 600 units of
            // Times.Now() after the pause; a null array throws NullReferenceException.
            foreach (CategoryData category in data.notifications)
            {
                if (category.active)
                    Platform.Notifications.Create(category.text, category.time + Times.Now());
            }
		}

		static void OnApplicationResumed()
        {
            Platform.Notifications.Reset();
		}

		#endregion
	}
}
