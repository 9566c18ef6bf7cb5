/*
 * Serves as a static hub of C# events through which the program's parts signal each other, grouped
 * by topic: ads, analytics, application lifecycle, buttons, popups, screens, purchases, sound and
 * more. Each static On… method raises its matching event only when at least one handler is
 * attached, so raising with no subscribers does nothing. A few instance methods take a
 * '|'-separated message string, pick the event from its first field and pass later fields as
 * arguments, ignoring messages they do not know. Handlers run synchronously in subscription order,
 * and an exception in one stops the rest and reaches the caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Telretor
{
	public class Events : Entities.Node
	{
		#region Classes

		/// <summary>
		/// A named record with a list of parameters; it is the payload of AnalyticsRequest.
		/// </summary>
		[System.Serializable]
		public class Event
		{
			public string id;
			public string name;
			public string description;

			public EventParameter[] parameters;

			public Event() { }

			/// <summary>
			/// Scans parameters in order and returns the value of the first one whose name matches
			/// exactly (ordinal, case-sensitive), so with duplicate names later entries are never
			/// reached. Throws KeyNotFoundException when none matches; a null parameters array, a
			/// null element or a null parameter name throws NullReferenceException instead.
			/// </summary>
			public object GetParameter(string name)
			{
				foreach (EventParameter parameter in parameters)
					if (parameter.name.Equals(name))
						return parameter.value;

				throw new KeyNotFoundException();
			}

			/// <summary>
			/// Uses the same first-exact-match rule as GetParameter and overwrites only that one
			/// entry; a missing name adds nothing, the call throws KeyNotFoundException.
			/// </summary>
			public void SetParameter(string name, object value)
			{
				foreach (EventParameter parameter in parameters)
					if (parameter.name.Equals(name))
					{
						// EventParameter is a class, so writing through the loop variable changes
						// the object held in the array.
						parameter.value = value;

						return;
					}

				throw new KeyNotFoundException();
			}
		}

		/// <summary>
		/// One named value of an Event; value is typed as object, so callers of GetParameter cast
		/// it to the type they expect.
		/// </summary>
		[System.Serializable]
		public class EventParameter
		{
			public string name;
			public string description;
			public object value;

			public EventParameter() { }
		}

		#endregion

		#region Actions

		/// <summary>
		/// Ad state events; the typed ones receive the ad format, and AdRequestFinished also the
		/// request outcome.
		/// </summary>
		public static event Action AdEnabled;
		public static event Action AdDisabled;

		public static event Action<Platform.Ad.Type> AdShowed;
		public static event Action<Platform.Ad.Type> AdHidden;

		public static event Action<Platform.Ad.Type> AdSucceed;
		public static event Action<Platform.Ad.Type> AdFailed;

		public static event Action<Platform.Ad.Type> AdRequestStarted;
		public static event Action<Platform.Ad.Type, Platform.Ad.Result> AdRequestFinished;

		#endregion

		#region Methods

		/// <summary>
		/// Raises AdEnabled if anything is subscribed; every raise method below uses this
		/// check-then-invoke form, which avoids a NullReferenceException when no handler is
		/// attached.
		/// </summary>
		public static void OnAdEnabled()
		{
			if (AdEnabled != null)
				AdEnabled();
		}

		public static void OnAdDisabled()
		{
			if (AdDisabled != null)
				AdDisabled();
		}

		public static void OnAdShowed(Platform.Ad.Type type)
		{
			if (AdShowed != null)
				AdShowed(type);
		}

		public static void OnAdHidden(Platform.Ad.Type type)
		{
			if (AdHidden != null)
				AdHidden(type);
		}

		/// <summary>
		/// Called only when when the ad view was succesfully displayed.
		/// </summary>
		/// <param name="type">Type.</param>
		public static void OnAdSucceed(Platform.Ad.Type type)
		{
			if (AdSucceed != null)
				AdSucceed(type);
		}

		/// <summary>
		/// Called when the ad view display failed.
		/// </summary>
		/// <param name="type">Type.</param>
		public static void OnAdFailed(Platform.Ad.Type type)
		{
			if (AdFailed != null)
				AdFailed(type);
		}

		public static void OnAdRequestStarted(Platform.Ad.Type type)
		{
			if (AdRequestStarted != null)
				AdRequestStarted(type);
		}

		public static void OnAdRequestFinished(Platform.Ad.Type type, Platform.Ad.Result result)
		{
			if (AdRequestFinished != null)
				AdRequestFinished(type, result);
		}

		#endregion

		#region Actions

		public static event Action<Event> AnalyticsRequest;
		public static event Action<string> AnalyticsScreenChangedRequest;

		#endregion

		#region Methods

		/// <summary>
		/// Forwards the Event object itself, so a handler that calls SetParameter changes what
		/// later handlers see.
		/// </summary>
		public static void OnAnalyticsRequest(Event e)
		{
			if (AnalyticsRequest != null)
				AnalyticsRequest(e);
		}

		/// <summary>
		/// Passes only the new screen name to analytics handlers.
		/// </summary>
		public static void OnAnalyticsScreenChangedRequest(string name)
		{
			if (AnalyticsScreenChangedRequest != null)
				AnalyticsScreenChangedRequest(name);
		}

		#endregion

		#region Actions

		public static event Action ApplicationLoaded;
		public static event Action ApplicationStarted;
		public static event Action ApplicationFinished;

		public static event Action<bool> ApplicationPaused;
		public static event Action ApplicationResumed;

		public static event Action ApplicationUpdated;

		#endregion

		#region Methods

		public static void OnApplicationLoaded()
		{
			if (ApplicationLoaded != null)
				ApplicationLoaded();
		}

		public static void OnApplicationStarted()
		{
			if (ApplicationStarted != null)
				ApplicationStarted();
		}

		public static void OnApplicationFinished()
		{
			if (ApplicationFinished != null)
				ApplicationFinished();
		}

		/// <summary>
		/// The flag defaults to false; ApplicationManager raises this with no argument on an app
		/// pause, so handlers then receive false.
		/// </summary>
		public static void OnApplicationPaused(bool sound = false)
		{
			if (ApplicationPaused != null)
				ApplicationPaused(sound);
		}

		public static void OnApplicationResumed()
		{
			if (ApplicationResumed != null)
				ApplicationResumed();
		}

		/// <summary>
		/// ApplicationManager raises this from its Update, so handlers run once per frame.
		/// </summary>
		public static void OnApplicationUpdated()
		{
			if (ApplicationUpdated != null)
				ApplicationUpdated();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Decodes an ad message whose first '|'-separated field is a code, e.g. "HIDDENINTER|x"
		/// gives OnAdHidden(INTERSTITIAL); extra fields are ignored and an unknown code raises
		/// nothing. A null string throws NullReferenceException, and an empty one splits to a
		/// single empty field that matches no case.
		/// </summary>
		public void onAppLovinEventReceived(string parameters)
		{
			string[] data = parameters.Split('|');

			switch (data[0])
			{
				case "DISPLAYEDBANNER":
					OnAdShowed(Platform.Ad.Type.BANNER);

					break;

				case "DISPLAYEDINTER":
					OnAdShowed(Platform.Ad.Type.INTERSTITIAL);

					break;

				case "DISPLAYEDREWARDED":
					OnAdShowed(Platform.Ad.Type.INCENTIVIZED);

					break;

				case "HIDDENBANNER":
					OnAdHidden(Platform.Ad.Type.BANNER);

					break;

				case "HIDDENINTER":
					OnAdHidden(Platform.Ad.Type.INTERSTITIAL);

					break;

				case "HIDDENREWARDED":
					OnAdHidden(Platform.Ad.Type.INCENTIVIZED);

					break;

				// An approved reward is the only code that maps to success for the rewarded
				// format.
				case "REWARDAPPROVED":
					OnAdSucceed(Platform.Ad.Type.INCENTIVIZED);

					break;

				// A rejected, timed-out, closed-early or unloaded rewarded ad all end as the same
				// failure, so handlers cannot tell these apart.
				case "REWARDREJECTED":
				case "REWARDTIMEOUT":
				case "USERCLOSEDEARLY":
				case "LOADREWARDEDFAILED":
					OnAdFailed(Platform.Ad.Type.INCENTIVIZED);

					break;

				// A DISPLAYFAILED names no format: it is reported against INTERSTITIAL, and Ad
				// passes it, as any full-screen ad's failure, to the callback that waits for the
				// interstitial or rewarded ad that failed to display.
				case "DISPLAYFAILED":
					OnAdFailed(Platform.Ad.Type.INTERSTITIAL);

					break;

				// Banner load failures go through AdFailed with BANNER; there is no separate
				// banner load event.
				case "LOADBANNERFAILED":
					OnAdFailed(Platform.Ad.Type.BANNER);

					break;
			}
		}

		#endregion

		#region Actions

		/// <summary>
		/// Button events carry no payload, so handlers cannot tell which button fired.
		/// </summary>
		public static event Action ButtonDown;
		public static event Action ButtonUp;
		public static event Action ButtonClicked;

		#endregion

		#region Methods

		public static void OnButtonDown()
		{
			if (ButtonDown != null)
				ButtonDown();
		}

		public static void OnButtonUp()
		{
			if (ButtonUp != null)
				ButtonUp();
		}

		public static void OnButtonClicked()
		{
			if (ButtonClicked != null)
				ButtonClicked();
		}
 
		#endregion

		#region Actions

		public static event Action<string, string> DeploymentLog;

		#endregion

		#region Methods

		/// <summary>
		/// Called when an deployment log is generated.
		/// </summary>
		/// <param name="tag">Deployment log tag.</param>
		/// <param name="content">Deployment log content.</param>
		public static void OnDeploymentLog(string tag, string content)
		{
			if (DeploymentLog != null)
				DeploymentLog(tag, content);
		}

		#endregion

		#region Actions

		public static event Action<ScriptableObject, Type> FirebaseResetRequest;
		public static event Action<ScriptableObject, Type> FirebaseUpdateRequest;

		#endregion

		#region Methods

		/// <summary>
		/// Called when reset of Firebase data was requested.
		/// </summary>
		/// <param name="value">Firebase data.</param>
		/// <param name="type">Firebase data structure type.</param>
		public static void OnFirebaseResetRequest(ScriptableObject value, Type type)
		{
			if (FirebaseResetRequest != null)
				FirebaseResetRequest(value, type);
		}

		/// <summary>
		/// Called when update of Firebase data was requested.
		/// </summary>
		/// <param name="value">Firebase data.</param>
		/// <param name="type">Firebase data structure type.</param>
		public static void OnFirebaseUpdateRequest(ScriptableObject value, Type type)
		{
			if (FirebaseUpdateRequest != null)
				FirebaseUpdateRequest(value, type);
		}

		#endregion

		#region Actions

		/// <summary>
		/// Enabled/disabled pairs like this one keep no current state here; a handler that needs it
		/// must record it itself.
		/// </summary>
		public static event Action InternetEnabled;
		public static event Action InternetDisabled;

		#endregion

		#region Methods

		public static void OnInternetEnabled()
		{
			if (InternetEnabled != null)
				InternetEnabled();
		}

		public static void OnInternetDisabled()
		{
			if (InternetDisabled != null)
				InternetDisabled();
		}

		#endregion

		#region Actions

		public static event Action<Action> LoadingShowed;
		public static event Action<Action> LoadingHidden;

		#endregion

		#region Methods

		/// <summary>
		/// The optional callback is handed to handlers to run when they choose; with no handler
		/// subscribed it is never invoked, so a caller must not depend on it running.
		/// </summary>
		public static void OnLoadingShowed(Action action = null)
		{
			if (LoadingShowed != null)
				LoadingShowed(action);
		}

		public static void OnLoadingHidden(Action action = null)
		{
			if (LoadingHidden != null)
				LoadingHidden(action);
		}

		#endregion

		#region Actions

		public static event Action MusicEnabled;
		public static event Action MusicDisabled;

		public static event Action MusicPaused;
		public static event Action MusicResumed;

		#endregion

		#region Methods

		public static void OnMusicEnabled()
		{
			if (MusicEnabled != null)
				MusicEnabled();
		}

		public static void OnMusicDisabled()
		{
			if (MusicDisabled != null)
				MusicDisabled();
		}

		public static void OnMusicPaused()
		{
			if (MusicPaused != null)
				MusicPaused();
		}

		public static void OnMusicResumed()
		{
			if (MusicResumed != null)
				MusicResumed();
		}

		#endregion

		#region Actions

		/// <summary>
		/// Name-based and object-based popup events are separate: raising one does not raise the
		/// other.
		/// </summary>
		public static event Action<string> PopupShowed;
		public static event Action<string> PopupHidden;

		public static event Action<Popups.Popup> PopupStartShowing;
		public static event Action<Popups.Popup> PopupFinishShowing;

		public static event Action<Popups.Popup> PopupStartHiding;
		public static event Action<Popups.Popup> PopupFinishHiding;

		#endregion

		#region Methods

		public static void OnPopupShowed(string name)
		{
			if (PopupShowed != null)
				PopupShowed(name);
		}

		public static void OnPopupHidden(string name)
		{
			if (PopupHidden != null)
				PopupHidden(name);
		}

		public static void OnPopupStartShowing(Popups.Popup popup)
		{
			if (PopupStartShowing != null)
				PopupStartShowing(popup);
		}

		public static void OnPopupFinishShowing(Popups.Popup popup)
		{
			if (PopupFinishShowing != null)
				PopupFinishShowing(popup);
		}

		public static void OnPopupStartHiding(Popups.Popup popup)
		{
			if (PopupStartHiding != null)
				PopupStartHiding(popup);
		}

		public static void OnPopupFinishHiding(Popups.Popup popup)
		{
			if (PopupFinishHiding != null)
				PopupFinishHiding(popup);
		}

		#endregion
 
		#region Actions

		/// <summary>
		/// Present events carry no payload; the present's state is read from PresentManager, as
		/// NotificationsManager does.
		/// </summary>
		public static event Action PresentBecameAvailable;
		public static event Action PresentReceived;

		#endregion

		#region Methods

		public static void OnPresentBecameAvailable()
		{
			if (PresentBecameAvailable != null)
				PresentBecameAvailable();
		}

		public static void OnPresentReceived()
		{
			if (PresentReceived != null)
				PresentReceived();
		}

		#endregion

		#region Actions

		public static event Action PrivacyAccepted;
		public static event Action PrivacyRejected;

		#endregion

		#region Methods

		/// <summary>
		/// Only the first '|'-separated field is read: "Accepted" or "Rejected", matched
		/// case-sensitively; anything else is ignored.
		/// </summary>
		public void OnPrivacy(string parameters)
		{
			string[] data = parameters.Split('|');
			
			switch (data[0])
			{
				case "Accepted":
					OnPrivacyAccepted();

					break;

				case "Rejected":
					OnPrivacyRejected();

					break;
			}
		}

		public static void OnPrivacyAccepted()
		{
			if (PrivacyAccepted != null)
				PrivacyAccepted();
		}

		public static void OnPrivacyRejected()
		{
			if (PrivacyRejected != null)
				PrivacyRejected();
		}

		#endregion

		#region Actions

		/// <summary>
		/// PromotionShowed passes the flag decoded from the message's second field; the other two
		/// carry nothing.
		/// </summary>
		public static event Action<bool> PromotionShowed;
		public static event Action PromotionHidden;
		public static event Action PromotionFailed;

		#endregion

		#region Methods

		/// <summary>
		/// Decodes "Showed|&lt;bool&gt;", "Hidden" or "Failed"; for Showed the second field goes
		/// through bool.Parse, which accepts "True" or "false" in any case, throws FormatException
		/// on other text, and a missing field throws IndexOutOfRangeException.
		/// </summary>
		public void OnPromotion(string parameters)
		{
			string[] data = parameters.Split('|');
			
			switch (data[0])
			{
				case "Showed":
					OnPromotionShowed(bool.Parse(data[1]));

					break;

				case "Hidden":
					OnPromotionHidden();

					break;

				case "Failed":
					OnPromotionFailed();

					break;
			}
		}

		public static void OnPromotionShowed(bool audio)
		{
			if (PromotionShowed != null)
				PromotionShowed(audio);
		}

		public static void OnPromotionHidden()
		{
			if (PromotionHidden != null)
				PromotionHidden();
		}

		public static void OnPromotionFailed()
		{
			if (PromotionFailed != null)
				PromotionFailed();
		}

		#endregion

		#region Actions

		public static event Action PurchaseSucceed;
		public static event Action PurchaseFailed;
		public static event Action PurchaseCancelled;

		public static event Action<string> PurchaseAvailable;
		public static event Action<string> RestoreSucceed;

		public static event Action RestoreFailed;

		#endregion

		#region Methods

		/// <summary>
		/// Decodes "Succeed", "Failed", "Cancelled" or "Available|&lt;product id&gt;"; other codes
		/// are ignored.
		/// </summary>
		public void OnPurchase(string parameters)
		{
			string[] data = parameters.Split('|');

			switch (data[0])
			{
				case "Succeed":
					OnPurchaseSucceed();

					break;

				case "Failed":
					OnPurchaseFailed();

					break;

				case "Cancelled":
					OnPurchaseCancelled();

					break;

				case "Available":
					// Removes the application bundle plus a dot from the id, e.g. with bundle
					// "app.game" the id "app.game.coins" becomes "coins". Replace removes every
					// occurrence, not only a leading one, and a missing second field throws
					// IndexOutOfRangeException.
					OnPurchaseAvailable(data[1].Replace(Platform.Settings.GetApplicationBundle() + ".", string.Empty));

					break;
			}
		}

		/// <summary>
		/// Decodes "Succeed|&lt;product id&gt;" or "Failed"; the id is shortened the same way as in
		/// OnPurchase.
		/// </summary>
		public void OnRestore(string parameters)
		{
			string[] data = parameters.Split('|');

			switch (data[0])
			{
				case "Succeed":
					OnRestoreSucceed(data[1].Replace(Platform.Settings.GetApplicationBundle() + ".", string.Empty));

					break;

				case "Failed":
					OnRestoreFailed();

					break;
			}
		}

		public static void OnPurchaseSucceed()
		{
			if (PurchaseSucceed != null)
				PurchaseSucceed();
		}

		public static void OnPurchaseFailed()
		{
			if (PurchaseFailed != null)
				PurchaseFailed();
		}

		public static void OnPurchaseCancelled()
		{
			if (PurchaseCancelled != null)
				PurchaseCancelled();
		}

		public static void OnPurchaseAvailable(string id)
		{
			if (PurchaseAvailable != null)
				PurchaseAvailable(id);
		}

		public static void OnRestoreSucceed(string id)
		{
			if (RestoreSucceed != null)
				RestoreSucceed(id);
		}

		public static void OnRestoreFailed()
		{
			if (RestoreFailed != null)
				RestoreFailed();
		}

		#endregion

		#region Actions

		public static event Action RewardBecameAvailable;
		public static event Action RewardPresented;
		public static event Action RewardReceived;

		#endregion

		#region Methods

		public static void OnRewardBecameAvailable()
		{
			if (RewardBecameAvailable != null)
				RewardBecameAvailable();
		}

		public static void OnRewardPresented()
		{
			if (RewardPresented != null)
				RewardPresented();
		}

		public static void OnRewardReceived()
		{
			if (RewardReceived != null)
				RewardReceived();
		}

		#endregion

		#region Actions

		/// <summary>
		/// As with popups, raising the name-based screen events does not raise the object-based
		/// ones.
		/// </summary>
		public static event Action<string> ScreenShowed;
		public static event Action<string> ScreenHidden;

		public static event Action<Screens.Screen> ScreenStartShowing;
		public static event Action<Screens.Screen> ScreenFinishShowing;
		public static event Action<Screens.Screen> ScreenStartHiding;
		public static event Action<Screens.Screen> ScreenFinishHiding;

		#endregion

		#region Methods

		public static void OnScreenShowed(string name)
		{
			if (ScreenShowed != null)
				ScreenShowed(name);
		}

		public static void OnScreenHidden(string name)
		{
			if (ScreenHidden != null)
				ScreenHidden(name);
		}

		public static void OnScreenStartShowing(Screens.Screen screen)
		{
			if (ScreenStartShowing != null)
				ScreenStartShowing(screen);
		}

		public static void OnScreenFinishShowing(Screens.Screen screen)
		{
			if (ScreenFinishShowing != null)
				ScreenFinishShowing(screen);
		}

		public static void OnScreenStartHiding(Screens.Screen screen)
		{
			if (ScreenStartHiding != null)
				ScreenStartHiding(screen);
		}

		public static void OnScreenFinishHiding(Screens.Screen screen)
		{
			if (ScreenFinishHiding != null)
				ScreenFinishHiding(screen);
		}

		#endregion

		#region Actions

		public static event Action ShareSucceed;
		public static event Action ShareFailed;

		#endregion

		#region Methods

		/// <summary>
		/// Unlike the other message handlers, the whole string is compared with no '|' split, so
		/// "Succeed|x" matches nothing.
		/// </summary>
		public void OnShare(string parameter)
		{
			switch (parameter)
			{
				case "Succeed":
					OnShareSucceed();

					break;

				case "Failed":
					OnShareFailed();

					break;
			}
		}

		/// <summary>
		/// Private, so share events can be raised only through OnShare.
		/// </summary>
		static void OnShareSucceed()
		{
			if (ShareSucceed != null)
				ShareSucceed();
		}

		static void OnShareFailed()
		{
			if (ShareFailed != null)
				ShareFailed();
		}

		#endregion

		#region Actions

		public static event Action SoundEnabled;
		public static event Action SoundDisabled;

		#endregion

		#region Methods

		public static void OnSoundEnabled()
		{
			if (SoundEnabled != null)
				SoundEnabled();
		}

		public static void OnSoundDisabled()
		{
			if (SoundDisabled != null)
				SoundDisabled();
		}

		#endregion

		#region Actions

		public static event Action<string> SpineEvent;

		#endregion

		#region Methods

		public static void OnSpineEvent(string name)
		{
			if (SpineEvent != null)
				SpineEvent(name);
		}

		#endregion

		#region Actions

		public static event Action VibrationEnabled;
		public static event Action VibrationDisabled;

		#endregion

		#region Methods

		public static void OnVibrationEnabled()
		{
			if (VibrationEnabled != null)
				VibrationEnabled();
		}

		public static void OnVibrationDisabled()
		{
			if (VibrationDisabled != null)
				VibrationDisabled();
		}

		#endregion
	}
}
