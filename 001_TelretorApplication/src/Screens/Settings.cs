/*
 * Runs the settings screen: each time it opens, it lays out its optional buttons, syncs the music,
 * sound and vibration toggles and the social reward buttons from saved state, and replays the
 * social icons' Spine intro animations. It remembers the state that opened it so the return button
 * can go back there, skipping the gift state. Clicking a social button the first time marks it
 * claimed in PlayerPrefs and switches to the gift state. Purchase, restore and leaderboard
 * failures shake the pressed node, and a "noads" purchase or restore disables ads and rebuilds the
 * layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Esoteric.Spine.Unity;
using Telretor.Entities;
using Telretor.Platform;
using Telretor.Application;
using Telretor.Application.Managers;
using Telretor.Application.Entities;
using Telretor.Audio;
using Telretor;

namespace Telretor.Application.Screens {

	public class Settings : Screen {

		public List<Node> buttons = new List<Node>();

	    [Header("Screen References")] 
		public Telretor.Entities.Button returnButton; 
		public Image telretorGames;
		public GameObject vibroT ;
		public GameObject musicT ;
		public GameObject soundT ; 
		public Image Line;

		public Telretor.Application.Entities.RewardButton facebook;
	 	public Telretor.Application.Entities.RewardButton twitter ;
	 	public Telretor.Application.Entities.RewardButton instagram ;
		public Telretor.Application.Entities.Toggle music ;
		public Telretor.Application.Entities.Toggle sound ;
		public Telretor.Application.Entities.Toggle vibration ;

		public Telretor.Entities.Node GDPR ;
		public Telretor.Entities.Node noAdd ;
		public Telretor.Entities.Node leader;
		public Telretor.Entities.Node restore;

		public SkeletonAnimation twitterSpine;
		public SkeletonAnimation instagramSpine;
		public SkeletonAnimation facebookSpine;

		/// <summary>
		/// State to return to on exit; it is not overwritten when the screen was reached from GIFT,
		/// so a reward detour still returns to the earlier screen.
		/// </summary>
		StatesManager.State state;


		public override void Subscribe() {
			Events.Settings += OnSettings;
			Telretor.Events.RestoreSucceed += OnPurchaseRestoreSucceed;	
		}

		public override void Unsubscribe() {
		}

		protected virtual void OnSettings(int parameter) {
			Show();
		}

		/// <summary>
		/// Rebuilds the list of visible nodes and centres them horizontally 200 units apart; noAdd
		/// and restore are always destroyed here.
		/// </summary>
		void Buttons()
		{
			buttons.Clear();
			leader.Create(true);
			buttons.Add(leader);
			if (Permissions.IsPrivacySettingsAvailable()) 
			{
				GDPR.Create(true);
				buttons.Add(GDPR);
			}
			else
			{
				GDPR.Destroy(); 
			}
			noAdd.Destroy();
			restore.Destroy();
			
			
			int distance = 200;
			// Start offset centres the row: with 2 buttons x = -(400/2) + 100 = -100, giving -100
			// and 100; with 1 button x = 0.
			int x = -((distance *buttons.Count)/2) + distance/2;
			for (int i = 0; i < buttons.Count; i++) {
				buttons[i].SetPositionX(x);
				x += distance;
			}
		}

		/// <summary>
		/// Resizes the background line and moves the music and sound rows to fixed positions
		/// depending on whether the vibration row is shown.
		/// </summary>
		void Check()
		{
				if (Vibration.Available()) 
				{
						vibroT.SetActive(true);
						Line.GetComponent<RectTransform>().sizeDelta =new Vector2 (910.0f,450.0f);
						musicT.transform.localPosition = new Vector3(0.0f, -210.0f, 0.0f);
						soundT.transform.localPosition = new Vector3(0.0f, -100.0f, 0.0f);
				}
				else
				{
						vibroT.SetActive(false);
						Line.GetComponent<RectTransform>().sizeDelta =new Vector2 (910.0f,300.0f);
						musicT.transform.localPosition = new Vector3(0.0f, -160.0f, 0.0f);
						soundT.transform.localPosition = new Vector3(0.0f, -260.0f, 0.0f);
				}

		}
	    protected override void OnStartShowing() {

			// Buttons runs before the base show logic and Check after it.
			Buttons();
			base.OnStartShowing();
			Check();
	    if(StatesManager.previousState!=StatesManager.State.GIFT)
	    	{
	    	state =StatesManager.previousState;
	    	}
	    	Social();
			if(Vibration.state.Equals(Telretor.Vibration.State.DISABLED))
			{ 
				vibration.SetState(false); 
			}
			else
			{ 
				vibration.SetState(true);
			}

			if(Audio.Music.state .Equals(Telretor.Audio.Music.State.DISABLED))
			{ 
				music.SetState(false);
			}
			else
			{ 
				music.SetState(true);
			}

			if(Audio.Sound.state .Equals(Telretor.Audio.Sound.State.DISABLED))
			{ 
				sound.SetState(false);
			}
			else
			{ 
				sound.SetState(true);
			}

		    // A zero delay defers setting the icon until the sequence first runs, not during this
		    // call.
		    Sequence(
		    	Delay(0),
		    	Finish(()=>{
	    		telretorGames.sprite =TelretorAppsManager.GetTelretorAppData().icon;
	    		
		    }));
		    // Resetting the pose and clearing tracks makes Show replay from the start on every
		    // opening; its Complete handler then loops Idle.
		    facebookSpine.skeleton.SetToSetupPose();
	    	facebookSpine.AnimationState.ClearTracks();
		    // Staggered delays start Instagram at 0.1s, Twitter at 0.2s and Facebook at 0.3s.
		    Sequence(
		    	Delay(0.3f,()=>{
	    			facebookSpine.AnimationState.SetAnimation(0, "Show", false).Complete+= (a) =>{ 
	    				facebookSpine.AnimationState.SetAnimation(0, "Idle", true);
	    			};
		    }));

	    	twitterSpine.AnimationState.ClearTracks();
	    	twitterSpine.skeleton.SetToSetupPose();
		    Sequence(
		    	Delay(0.2f,()=>{	
	    			twitterSpine.AnimationState.SetAnimation(0, "Show", false).Complete+= (a) =>{ 
	    				twitterSpine.AnimationState.SetAnimation(0, "Idle", true);
	    			};
		    }));


	    	instagramSpine.AnimationState.ClearTracks();
	    	instagramSpine.skeleton.SetToSetupPose();
		    Sequence(
		    	Delay(0.1f,()=>{	
	    			instagramSpine.AnimationState.SetAnimation(0, "Show", false).Complete+= (a) =>{ 
	    				instagramSpine.AnimationState.SetAnimation(0, "Idle", true);
	    			};
		    }));

	    }


	    protected override void OnFinishShowing() {
	    	base.OnFinishShowing();
	    }

	    protected override void OnStartHiding() {
	    	
	    	base.OnStartHiding();
	    }

	    protected override void OnFinishHiding() {
	    	base.OnFinishHiding();
	    }

	public void OnMusicToggleClick()
	{
		music.Switch();
		Telretor.Audio.Music.ToggleState();
	}

	public void OnSoundToggleClick()
	{
		Telretor.Audio.Sound.ToggleState();
		sound.Switch();
	}

	/// <summary>
	/// After toggling, a vibration is triggered only when the new state is ENABLED, as feedback.
	/// </summary>
	public void OnVibrationToggleClick()
	{
		
			vibration.Switch();
			Vibration.ToggleState();
	    	if(Vibration.state.Equals(Telretor.Vibration.State.ENABLED))
	    	{
	    		Vibration.Vibrate(Vibration.Style.NONE);
	    	} 
	}

	public void OnLeaderClick()
	{
			Services.ShowLeaderboards((result)=>{
				if(result.Equals(Services.Result.FAILED))
				{
									// Shake moves +20, -30, +10, netting zero, so the node ends at
									// its starting x.
									leader.Sequence(
										leader.Delay(0.3f),
										leader.MoveBy(0.1f, +20.0f, 0.0f, 0.0f),
										leader.MoveBy(0.07f, -30.0f, 0.0f, 0.0f),
										leader.MoveBy(0.05f, +10.0f, 0.0f, 0.0f)
									);
				}
				
			});
	}

	/// <summary>
	/// Opens the link every time, but grants the reward only while the button is unclaimed; writing
	/// 0 marks it claimed for Social on later openings.
	/// </summary>
	public void OnTwitterClick()
	{
		
		Media.OpenTwitter(); 
		if(!twitter.state)
		{
			twitter.ChangeState(true);
			PlayerPrefs.SetInt("TwitterButton", 0);
			Sequence(
				Delay(0.1f),
				Finish(()=>{
				// After 0.1s switches to GIFT with parameter 20 and hides; OnStartShowing then
				// keeps the state saved before GIFT.
				StatesManager.ChangeState(StatesManager.State.GIFT, 20);
				Hide();
			}));
		}
	}

	public void OnFaceBookClick()
	{
		
		Media.OpenFacebook(); 
		if(!facebook.state)
		{
			facebook.ChangeState(true);
			PlayerPrefs.SetInt("FaceBookButton", 0);
			Sequence(
				Delay(0.1f),
				Finish(()=>{
				StatesManager.ChangeState(StatesManager.State.GIFT, 20);
				Hide();
			}));
		}
	}

	public void OnInstagramClick()
	{
		
		Media.OpenInstagram(); 
		if(!instagram.state)
		{
			instagram.ChangeState(true);
			// This key must match the one read in Social, or the claim would not persist.
			PlayerPrefs.SetInt("InstagramButon", 0);
			Sequence(
				Delay(0.1f),
				Finish(()=>{
				StatesManager.ChangeState(StatesManager.State.GIFT, 20);
				Hide();
			}));
		}
	}
	/// <summary>
	/// Missing keys default to 1, meaning unclaimed, so a fresh install shows all three buttons in
	/// their false state.
	/// </summary>
	public void Social()
	{ 
		if(PlayerPrefs.GetInt("TwitterButton",1) == 1){
			twitter.ChangeState(false);   
		}
		else{
			twitter.ChangeState(true);
		}
		if(PlayerPrefs.GetInt("FaceBookButton",1) == 1){
			facebook.ChangeState(false);  
		}
		else{
			facebook.ChangeState(true);
		}

		if(PlayerPrefs.GetInt("InstagramButon",1) == 1){
			instagram.ChangeState(false);  
		}
		else{
			instagram.ChangeState(true);
		}

	}
	public void OnRstoreClick()
	{
		// Only a CANCELED result shakes the restore node; other results are ignored here.
		Purchases.Restore((result, index)=>{
			if(result.Equals(Purchases.Result.CANCELED))
			{	
				restore.Sequence(
					restore.Delay(0.3f),
					restore.MoveBy(0.1f, +20.0f, 0.0f, 0.0f),
					restore.MoveBy(0.07f, -30.0f, 0.0f, 0.0f),
					restore.MoveBy(0.05f, +10.0f, 0.0f, 0.0f)
				);

			}
		
		});
	}

	public void OnNoADClick(){
		
		// SUCCEED removes ads; CANCELED shakes the node; any other result does nothing.
		Purchases.Purchase("noads", (result) => {
			switch(result)
			{
				case Purchases.Result.SUCCEED:
					NoAd();
					break;
				case Purchases.Result.CANCELED:
					noAdd.Sequence(
						noAdd.Delay(0.3f),
						noAdd.MoveBy(0.1f, +20.0f, 0.0f, 0.0f),
						noAdd.MoveBy(0.07f, -30.0f, 0.0f, 0.0f),
						noAdd.MoveBy(0.05f, +10.0f, 0.0f, 0.0f)
					);
					break;					
			}						
		});
	}


	/// <summary>
	/// Disables ads, removes the node and relayouts, and is shared by the purchase and restore
	/// paths.
	/// </summary>
	public void NoAd(){ 

		Ad.ChangeState(Telretor.Platform.Ad.State.DISABLED);
		noAdd.Destroy();
		buttons.Remove(noAdd);
		Buttons();
	}

	/// <summary>
	/// Only the "noads" product is acted on when a restore succeeds.
	/// </summary>
	protected virtual void OnPurchaseRestoreSucceed(string index) {
			switch(index)
			{
				case "noads":
					NoAd();
					break;

			}						
	}

	public void OnTelretorClick()
	{
			Media.OpenApplication(TelretorAppsManager.GetTelretorAppData().id, TelretorAppsManager.GetTelretorAppData().bundle);
	}
	public void OnReturnButton()
	{
		// Returns to the remembered state with parameter 0.
		StatesManager.ChangeState(state, 0);
		Hide();
	}
	public void OnGDPRClick()
	{ 
		Permissions.ShowPrivacySettings();
	}


		/// <summary>
		/// The return button is locked along with the rest of the content so it cannot be used
		/// mid-transition.
		/// </summary>
		protected override void LockContent() {
			base.LockContent();
			returnButton.SetInteractions(false); 
		}

		protected override void UnlockContent() {
			base.UnlockContent();
			returnButton.SetInteractions(true); 
		}


	}
}
