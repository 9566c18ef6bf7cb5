/*
 * Checks what the menu's gift, store and settings buttons do in a game started through Fresh and
 * driven by a Session's click and wait commands. Coins are read from CounterManager and screens
 * from StatesManager. A test that must survive a restart is split into two private steps that
 * Fresh.Run runs one after the other on the same folder. The second step then starts a new session
 * on what the first one saved. OpenTheStore is the shared opening: it waits for the menu, opens
 * the store, waits again and hands back the same session.
 */
using UnityEngine;
using Xunit;

using Player;
using Telretor.Application.Managers;
using Telretor.Platform;

namespace Telretor.Tests
{
	/// <summary>
	/// What the menu's other buttons open: the gift, the store and the settings.
	/// </summary>
	public class MenuTests
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test has its own folder, which both of
		/// its Fresh.Run calls share.
		/// </summary>
		private readonly string folder = Fresh.NewFolder();

		private static Session OpenTheStore(Session game)
		{
			game.Execute("wait 1");
			game.Execute("click store");
			game.Execute("wait 2");
			return game;
		}

		[Fact]
		public void TheGiftPaysOnceEveryHalfHourAndItsVideoPaysAgain()
		{
			if (Fresh.Start(this)) return;

			Session game = new Session();
			game.Execute("wait 1");
			game.Execute("click gift");
			game.Execute("wait 6");

			Assert.Equal(StatesManager.State.GIFT, StatesManager.currentState);
			// The gift pays one of 40, 60, 80 or 100 coins, and its video pays another amount from
			// the same set.
			Assert.Contains(CounterManager.values.currency, new[] { 40, 60, 80, 100 });

			int first = CounterManager.values.currency;
			game.Execute("click video");
			game.Execute("wait 2");
			Assert.Contains(CounterManager.values.currency - first, new[] { 40, 60, 80, 100 });

			int paid = CounterManager.values.currency;
			// Four more seconds bring the game back to the menu, and a second gift click then
			// neither opens the gift nor pays.
			game.Execute("wait 4");
			Assert.Equal(StatesManager.State.MENU, StatesManager.currentState);
			game.Execute("click gift");
			game.Execute("wait 6");

			Assert.Equal(StatesManager.State.MENU, StatesManager.currentState);
			Assert.Equal(paid, CounterManager.values.currency);
		}

		[Fact]
		public void TheRandomBuySpendsFiveHundredCoinsOnALockedItem()
		{
			if (Fresh.Start(this)) return;

			Session game = new Session();
			int unlocked = ItemManager.allItems.FindAll(item => item.state == ItemManager.ItemState.AVAILABLE).Count;
			// 499 is one short of the roll's 500, so the first roll changes nothing. One more coin
			// lets it spend all 500, and CurrencyChanged reports the 500 held before.
			CounterManager.AddCurrency(499);
			OpenTheStore(game);
			int reported = -1;
			Application.Events.CurrencyChanged += previous => reported = previous;

			game.Execute("click random");
			game.Execute("wait 3");
			Assert.Equal(499, CounterManager.values.currency);

			CounterManager.AddCurrency(1);
			game.Execute("click random");
			game.Execute("wait 5");

			Assert.Equal(0, CounterManager.values.currency);
			Assert.Equal(500, reported);
			Assert.Equal(unlocked + 1, ItemManager.allItems.FindAll(item => item.state == ItemManager.ItemState.AVAILABLE).Count);
		}

		[Fact]
		public void APenBoughtDuringTheRandomRollIsPaidFromWhatTheRollLeaves()
		{
			if (Fresh.Start(this)) return;

			Session game = new Session();
			CounterManager.AddCurrency(900);
			OpenTheStore(game);
			// A locked pen selected before the roll keeps its buy button during it.
			game.Execute("click storeitem(Clone) 2");
			game.Execute("wait 0.5");
			// The roll takes 500 of the 900, leaving 400. That is less than the pen's 850 (see
			// BuyAndWearAPen), so the buy is refused and 400 remain.
			game.Execute("click random");
			Assert.Contains("buy", game.Execute("wait 0.5"));
			game.Execute("click buy");
			game.Execute("wait 5");

			Assert.Equal(400, CounterManager.values.currency);
		}

		/// <summary>
		/// First half of a restart test: turns the music off through the settings screen.
		/// </summary>
		private void TurnTheMusicOff()
		{
			Session game = new Session();
			game.Execute("wait 1");
			game.Execute("click settings");
			game.Execute("wait 1");
			game.Execute("click music");
			game.Execute("wait 1");

			Assert.Equal(Audio.Music.State.DISABLED, Audio.Music.state);
		}

		/// <summary>
		/// Second half, run on the same folder: a new session must find the music still off.
		/// </summary>
		private void FindTheMusicOff()
		{
			new Session();

			Assert.Equal(Audio.Music.State.DISABLED, Audio.Music.state);
		}

		[Fact]
		public void TheMusicToggleIsKeptAcrossARestart()
		{
			Fresh.Run(this, nameof(TurnTheMusicOff), folder);
			Fresh.Run(this, nameof(FindTheMusicOff), folder);
		}

		[Fact]
		public void ASocialButtonPaysTwentyCoinsTheFirstTimeOnly()
		{
			if (Fresh.Start(this)) return;

			Session game = new Session();
			game.Execute("wait 1");
			game.Execute("click settings");
			game.Execute("wait 1");
			game.Execute("click facebook");
			game.Execute("wait 6");
			Assert.Equal(20, CounterManager.values.currency);

			// After "No thanks" the game returns to settings. A second press neither leaves
			// settings nor pays.
			game.Execute("click nothanks");
			game.Execute("wait 2");
			Assert.Equal(StatesManager.State.SETTINGS, StatesManager.currentState);
			game.Execute("click facebook");
			game.Execute("wait 6");
			Assert.Equal(StatesManager.State.SETTINGS, StatesManager.currentState);
			Assert.Equal(20, CounterManager.values.currency);
		}

		[Fact]
		public void NoAdsIsBoughtOnlyWhenTheStoreAnswersPaid()
		{
			if (Fresh.Start(this)) return;

			Session game = new Session();
			game.Execute("wait 1");
			game.Execute("click settings");
			game.Execute("wait 1");
			var settings = Managers.CanvasManager.canvas.GetComponentInChildren<Application.Screens.Settings>();

			// Without Billing.paid the purchase is not made and ads stay enabled. Only after paid
			// is set does the same click disable them.
			settings.OnNoADClick();
			game.Execute("wait 2");
			Assert.Equal(Ad.State.ENABLED, Ad.state);

			Billing.paid = true;
			settings.OnNoADClick();
			game.Execute("wait 2");
			Assert.Equal(Ad.State.DISABLED, Ad.state);
		}

		private void BuyAndWearAPen()
		{
			Session game = new Session();
			CounterManager.AddCurrency(849);
			OpenTheStore(game);
			game.Execute("click storeitem(Clone) 2");
			// The pen is the first locked regular item. 849 coins are one short of its 850, so the
			// first buy leaves the coins, and the second, with 850, spends them all.
			ItemManager.DBItem pen = ItemManager.allItems.Find(item => item.state == ItemManager.ItemState.LOCKED && ItemManager.structure.markers.regular.Contains(item));
			Assert.Contains("buy", game.Execute("wait 0.5"));
			game.Execute("click buy");
			Assert.Equal(849, CounterManager.values.currency);

			CounterManager.AddCurrency(1);
			game.Execute("click buy");
			Assert.Equal(0, CounterManager.values.currency);
			Assert.Equal(ItemManager.ItemState.AVAILABLE, pen.state);

			// Clicking the bought item twice wears it and takes the store back to the menu.
			game.Execute("click storeitem(Clone) 2");
			game.Execute("click storeitem(Clone) 2");
			game.Execute("wait 2");
			Assert.Equal(StatesManager.State.MENU, StatesManager.currentState);
			Assert.Equal(pen.index, ItemManager.current.index);
		}

		private void FindThePenWorn()
		{
			// A new session on the same folder must find regular[1], the pen bought before, still
			// worn and unlocked.
			new Session().Execute("wait 1");
			Assert.Equal(ItemManager.structure.markers.regular[1].index, ItemManager.current.index);
			Assert.Equal(ItemManager.ItemState.AVAILABLE, ItemManager.structure.markers.regular[1].state);
		}

		[Fact]
		public void ABoughtPenIsWornAndKeptAcrossARestart()
		{
			Fresh.Run(this, nameof(BuyAndWearAPen), folder);
			Fresh.Run(this, nameof(FindThePenWorn), folder);
		}

		[Fact]
		public void TheStoreVideoPaysFiftyCoins()
		{
			if (Fresh.Start(this)) return;

			Session game = OpenTheStore(new Session());
			// The store's video pays 50 coins and shows the gift screen.
			game.Execute("click video");
			game.Execute("wait 3");
			Assert.Equal(StatesManager.State.GIFT, StatesManager.currentState);
			Assert.Equal(50, CounterManager.values.currency);
		}

		[Fact]
		public void AVideoPenUnlocksAfterItsVideosAndAMissionPenWhenItsMissionIsReached()
		{
			if (Fresh.Start(this)) return;

			Session game = OpenTheStore(new Session());
			ItemManager.DBItem video = ItemManager.structure.markers.video[0];
			int videos = video.cost;
			// Item 17 is the first video pen, whose cost is its number of videos. The screen
			// counts down from cost to 1 before each watch, and after the last one the pen is
			// unlocked and the watch button is gone.
			game.Execute("click storeitem(Clone) 17");
			for (int watched = 0; watched < videos; watched++)
			{
				Assert.Contains("videos: " + (videos - watched), game.Execute("wait 0.5"));
				game.Execute("click watch");
				game.Execute("wait 2");
			}
			Assert.Equal(ItemManager.ItemState.AVAILABLE, video.state);
			Assert.DoesNotContain("watch", game.Execute("show"));

			ItemManager.DBItem mission = ItemManager.structure.markers.mission[0];
			game.Execute("click storeitem(Clone) 25");
			// Item 25 is the first mission pen. Progress one below its target keeps it locked, and
			// reaching the target unlocks it.
			Application.Events.OnMissionUpdated(mission.mission.type, mission.mission.value - 1);
			Assert.Equal(ItemManager.ItemState.LOCKED, mission.state);
			Application.Events.OnMissionUpdated(mission.mission.type, mission.mission.value);
			Assert.Equal(ItemManager.ItemState.AVAILABLE, mission.state);
		}
	}
}
