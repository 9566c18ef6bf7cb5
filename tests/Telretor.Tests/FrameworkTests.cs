/*
 * Checks the framework's pools, nodes, presentations, text, tweens and buttons on objects built in
 * code and advanced by PlayerLoop. It also checks the music, present and ad rules on a game
 * started through Fresh and driven by a Session's text commands. xUnit builds a new instance for
 * each test, so the constructor resets the frame loop and gives every test its own save folder
 * before anything runs. Time moves only through PlayerLoop.Run, PlayerLoop.Frame or the session's
 * wait command, and checks sit just before or after a deadline to show which side of it a callback
 * lands on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;
using Xunit;

using Player;
using Telretor.Entities;
using Telretor.Managers;
using Telretor.Platform;
using Telretor.Presentations;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telretor.Tests
{
	/// <summary>
	/// The framework's own rules, on small scenes built in code and run by the frame loop, or on
	/// the game started fresh where a rule needs its screens, music or ads.
	/// </summary>
	public class FrameworkTests
	{
		/// <summary>
		/// Counts its OnCreate calls, so a test can tell a pooled element that was created again
		/// from one that was only reactivated.
		/// </summary>
		public class Element : Node, IPoolable
		{
			public int created;

			protected override void OnCreate()
			{
				base.OnCreate();

				created++;
			}
		}

		/// <summary>
		/// Records through the two overrides whether its content is locked; both still run the base
		/// behaviour first.
		/// </summary>
		public class Panel : Presentation
		{
			public bool locked;

			protected override void LockContent()
			{
				base.LockContent();
				locked = true;
			}

			protected override void UnlockContent()
			{
				base.UnlockContent();
				locked = false;
			}
		}

		public FrameworkTests()
		{
			// The "N" format writes the GUID as 32 hex digits with no hyphens, so each test saves
			// into a folder of its own.
			PlayerLoop.Reset();
			UnityEngine.Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "telretor-tests-" + Guid.NewGuid().ToString("N"));
		}

		/// <summary>
		/// The active flag is set before the component is added. Tests pass false for pool
		/// templates and for panels that should appear only through Show.
		/// </summary>
		private static T Make<T>(string name, bool active = true) where T : Component
		{
			GameObject gameObject = new GameObject(name);
			gameObject.SetActive(active);

			return gameObject.AddComponent<T>();
		}

		[Fact]
		public void PoolReusesADestroyedElement()
		{
			Pool pool = new Pool(Make<Element>("coin", false));

			Node first = pool.Create();
			Node second = pool.Create();

			// Destroy hides the element at once, but it stays in the active list until the next
			// frame has run.
			first.Destroy();

			Assert.False(first.gameObject.activeSelf);
			Assert.Contains(first, pool.GetActiveElements());

			PlayerLoop.Frame();
			Assert.DoesNotContain(first, pool.GetActiveElements());

			// The free element is reused instead of a new copy. The pool still holds two, the
			// reused one comes after second in the active list, and its OnCreate has now run
			// twice.
			Node third = pool.Create();

			Assert.Same(first, third);
			Assert.True(third.isCreated && third.gameObject.activeSelf);
			Assert.Equal(2, pool.GetElements().Count);
			Assert.Equal(new[] { second, third }, pool.GetActiveElements());
			Assert.Equal(2, ((Element)third).created);

			foreach (Node element in pool.GetElements())
			{
				element.Destroy();
			}
			// Once every element is destroyed and a frame passes, Create must hand back the
			// element made first, which is also first in GetElements.
			PlayerLoop.Frame();

			Assert.Empty(pool.GetActiveElements());
			Assert.Same(third, pool.Create());
		}

		[Fact]
		public void NodesAreCreatedOrDisabledOnTheirFirstFrame()
		{
			Element plain = Make<Element>("plain");
			Element disabled = Make<Element>("disabled");
			disabled.disableOnStart = true;
			Pool pool = new Pool(Make<Element>("pooled", false));
			// CreateElement adds a spare without creating it. Even when switched on by hand, it is
			// disabled on the first frame and never joins the active list.
			pool.CreateElement();
			Node waiting = pool.GetElements()[0];
			waiting.gameObject.SetActive(true);

			PlayerLoop.Frame();

			Assert.True(plain.isCreated && plain.gameObject.activeSelf);
			Assert.Equal(1, plain.created);
			Assert.False(disabled.isCreated || disabled.gameObject.activeSelf);
			Assert.False(waiting.isCreated || waiting.gameObject.activeSelf);
			Assert.Empty(pool.GetActiveElements());
		}

		[Fact]
		public void PresentationRunsItsCallbacksWhenShownAndHidden()
		{
			Panel panel = Make<Panel>("panel", false);
			panel.showingAnimationTime = 0.5f;
			panel.hidingAnimationTime = 0.25f;
			int shown = 0, hidden = 0;

			// Showing takes 0.5 s. At 0.4 s the panel is up but the callback has not run; by 0.6 s
			// it has run once. A Show on a panel already shown runs its callback at once.
			panel.Show(() => shown++);
			PlayerLoop.Run(0.4f);

			Assert.True(panel.gameObject.activeSelf);
			Assert.Equal(0, shown);

			PlayerLoop.Run(0.2f);
			Assert.Equal(1, shown);

			panel.Show(() => shown++);
			Assert.Equal(2, shown);

			// Hiding takes 0.25 s, so 0.3 s is enough. A Hide on a panel already hidden never runs
			// its callback.
			panel.Hide(() => hidden++);
			PlayerLoop.Run(0.3f);

			Assert.Equal(1, hidden);
			Assert.False(panel.isCreated || panel.gameObject.activeSelf);

			panel.Hide(() => hidden++);
			PlayerLoop.Run(0.3f);
			Assert.Equal(1, hidden);
		}

		[Fact]
		public void APresentationThatLocksOnShowingLocksEachTimeItShows()
		{
			Panel panel = Make<Panel>("panel", false);
			panel.showingAnimationTime = 0.5f;
			panel.shouldLockContentOnStartShowing = true;

			// The lock is taken as soon as Show is called and released when the 0.5 s animation
			// ends. Showing again after a hide takes it again.
			panel.Show();
			Assert.True(panel.locked);
			PlayerLoop.Run(0.6f);
			Assert.False(panel.locked);

			panel.Hide();
			PlayerLoop.Run(0.1f);
			panel.Show();
			Assert.True(panel.locked);
		}

		[Fact]
		public void TextFillsItsTemplateAnew()
		{
			Text text = Make<Text>("text");
			text.gameObject.AddComponent<UnityEngine.UI.Text>();

			// Each SetData fills the stored template, not the previous text. So "{1}" stays when
			// only one value is given, and a later pair fills both places.
			text.SetText("{0}/{1}");
			text.SetData(3, 10);
			Assert.Equal("3/10", text.GetText());

			text.SetData(5);
			Assert.Equal("5/{1}", text.GetText());

			text.SetData("a", "b");
			Assert.Equal("a/b", text.GetText());
		}

		[Fact]
		public void StoppedAndDestroyedNodesRunNoMoreTweens()
		{
			Element node = Make<Element>("node");
			int ticks = 0;

			// Delay 0.5, then the callback, looping. In 1.1 s the callback runs at 0.5 and 1.0;
			// paused time counts for nothing; 0.5 s after resuming it runs a third time; after
			// Destroy it never runs again.
			node.Sequence(node.Delay(0.5), node.Finish(() => ticks++), node.Loops());
			PlayerLoop.Run(1.1f);
			Assert.Equal(2, ticks);

			node.PauseTweens();
			PlayerLoop.Run(1f);
			Assert.Equal(2, ticks);

			node.ResumeTweens();
			PlayerLoop.Run(0.5f);
			Assert.Equal(3, ticks);

			node.Destroy();
			PlayerLoop.Run(1f);
			Assert.Equal(3, ticks);
		}

		[Fact]
		public void AButtonShowsItsDisabledSpriteOnlyWhileDisabled()
		{
			UnityEngine.UI.Image image = Make<UnityEngine.UI.Image>("button");
			Sprite own = new Sprite();
			image.sprite = own;
			Button button = image.gameObject.AddComponent<Button>();
			// The button is added after the image has its own sprite, which must come back when
			// interactions are enabled again.
			button.buttonSprites.onDisabled = new Sprite();

			button.DisableInteractions();
			Assert.Same(button.buttonSprites.onDisabled, image.sprite);

			button.EnableInteractions();
			Assert.Same(own, image.sprite);
		}

		[Fact]
		public void MusicPausedByAnAdPlaysAgainWhenThePlayerTurnsItOn()
		{
			if (Fresh.Start(this)) return;

			Session game = new Session();
			game.Execute("wait 1");
			game.Execute("click settings");
			game.Execute("wait 1");
			// Single requires exactly one music element to be playing once the settings screen is
			// open.
			Audio.Entities.Music menu = PoolsManager.GetPoolsActiveElements<Audio.Entities.Music>().Single(music => music.source.isPlaying);
			// An ad reported as shown pauses the music. Clicking the toggle while paused must
			// enable it and restart that same source.
			Events.OnAdShowed(Ad.Type.VIDEO);
			Assert.Equal(Audio.Music.State.PAUSED, Audio.Music.state);
			Assert.False(menu.source.isPlaying);

			game.Execute("click music");

			Assert.Equal(Audio.Music.State.ENABLED, Audio.Music.state);
			Assert.True(menu.source.isPlaying);
		}

		[Fact]
		public void EachPresentIsAnnouncedWhenItsWaitIsOver()
		{
			if (Fresh.Start(this)) return;

			Session game = new Session();
			int announced = 0;
			Events.PresentBecameAvailable += () => announced++;

			// Moving the stored present time back by 1800 makes its wait count as over within the
			// next frames.
			StorageManager.SetInt("present.time", Times.Now() - 1800);
			game.Execute("wait 0.1");
			Assert.Equal(1, announced);

			// Receiving the present starts a new wait, so the second announcement shows that the
			// event fires for every present, not just the first.
			Events.OnPresentReceived();
			StorageManager.SetInt("present.time", Times.Now() - 1800);
			game.Execute("wait 0.1");
			Assert.Equal(2, announced);
		}

		[Fact]
		public void AnAdsCallbackHearsHowItsOwnAdEnded()
		{
			if (Fresh.Start(this)) return;

			Session game = new Session();
			game.Execute("wait 1");
			List<Ad.Result> rewarded = new List<Ad.Result>(), interstitial = new List<Ad.Result>(), promotion = new List<Ad.Result>(), failed = new List<Ad.Result>();

			// The rewarded ad must report SUCCEED among its results, and the interstitial exactly
			// SHOWED, NONE and HIDDEN, in that order.
			Ad.Show(Ad.Type.INCENTIVIZED, rewarded.Add);
			game.Execute("wait 2");
			Ad.Show(Ad.Type.INTERSTITIAL, interstitial.Add);
			game.Execute("wait 2");
			Assert.Contains(Ad.Result.SUCCEED, rewarded);
			Assert.Equal(new[] { Ad.Result.SHOWED, Ad.Result.NONE, Ad.Result.HIDDEN }, interstitial);

			Ad.Show(Ad.Type.PROMOTION, promotion.Add);
			// A promotion that never shows must end with a single FAILED within 16 s and leave no
			// loading screen.
			Assert.DoesNotContain("[Loading]", game.Execute("wait 16"));
			Assert.Equal(new[] { Ad.Result.FAILED }, promotion);

			// With interstitial display set to NONE, a DISPLAYFAILED event passed to a new,
			// inactive Events component must give the waiting callback FAILED then HIDDEN and
			// close the loading screen.
			Platform.Settings.settings.ad.interstitial.display = AdSettings.DisplaySettings.NONE;
			Ad.Show(Ad.Type.INTERSTITIAL, failed.Add);
			game.Execute("wait 1");
			Make<Events>("events", false).onAppLovinEventReceived("DISPLAYFAILED");
			Assert.DoesNotContain("[Loading]", game.Execute("wait 1"));
			Assert.Equal(new[] { Ad.Result.FAILED, Ad.Result.HIDDEN }, failed);
		}
	}
}
