/*
 * Plays the music that fits each game state, crossfading between tracks. The state events and the
 * music-enabled event pick a track reference and pass it to Fade. Fade only switches tracks when
 * StatesManager.currentState differs from the last state it recorded, so repeated events in the
 * same state keep the current track playing. currentMusic is the single live track that these
 * methods share.
 */
namespace Telretor.Application.Managers
{
	using DG.Tweening;
	using Telretor.Audio.Entities;
	using Telretor.Managers;

	public static class MusicManager
	{
		private static Node currentMusic;
		/// <summary>
		/// This is the state recorded at the last track switch. Setting it to a value the current
		/// state can't equal forces the next Fade call to switch.
		/// </summary>
		private static global::StatesManager.State previousState;

		public static void Initialize() 
		{
			Subscribe();
		}

		private static void Subscribe()
		{
			Events.Menu += OnMenu;
			Events.Game += OnGame;
			Events.Finish += OnFinish;
			Events.GameOver += OnGameOver;
			Events.Revive += OnRevive;

			Events.Observe += OnObserve;

			Telretor.Events.MusicEnabled += OnMusicEnabled;
			Telretor.Events.MusicDisabled += OnMusicDisabled;
		}

		private static void OnMenu(int parameter)
		{
			switch (Telretor.Audio.Music.state)
			{
				case Telretor.Audio.Music.State.ENABLED:
					{
						Fade(SettingsManager.music.menu);
					}
					break;
			}
		}

		private static void OnGame(int parameter)
		{
			switch (Telretor.Audio.Music.state)
			{
				case Telretor.Audio.Music.State.ENABLED:
					{
						// An observed NEWYEAR location plays the next entry in the game track
						// list. previousState is then reset to NONE, so the next state event
						// switches tracks even if the state has not changed.
						if (PatternManager.isObserved && PatternManager.currentLocation == PatternManager.Location.NEWYEAR)
						{
							Fade(SettingsManager.music.game[(int)PatternManager.currentLocation + 1]);
							previousState = global::StatesManager.State.NONE;
						}
						else Fade(SettingsManager.music.game[(int)PatternManager.currentLocation]);
					}
					break;
			}

			// This runs after Fade, which sets the pitch to 1, so the 1.2 pitch for a bonus level
			// is not overwritten.
			if (currentMusic && PatternManager.isBonusLevel) 
				currentMusic.SetPitch(1.2);
		}

		private static void OnFinish(int parameter)
		{
			switch (Telretor.Audio.Music.state)
			{
				case Telretor.Audio.Music.State.ENABLED:
					{
						Fade(SettingsManager.music.menu);
					}
					break;
			}
		}

		private static void OnGameOver(int parameter)
		{
			switch (Telretor.Audio.Music.state)
			{
				case Telretor.Audio.Music.State.ENABLED:
					{
						Fade(SettingsManager.music.finish);
					}
					break;
			}
		}

		private static void OnRevive(int parameter)
		{
			switch (Telretor.Audio.Music.state)
			{
				case Telretor.Audio.Music.State.ENABLED:
					{
						Fade(SettingsManager.music.revive);
					}
					break;
			}
		}

		private static void OnObserve(int parameter)
		{
			OnGame(parameter);
		}

		private static void OnMusicEnabled()
		{
			switch (Telretor.Audio.Music.state)
			{
				case Telretor.Audio.Music.State.ENABLED:
					{
						Fade(SettingsManager.music.menu);
					}
					break;
			}

			// This is set after the fade to the menu track, so a later Fade during MENU won't
			// switch again.
			previousState = global::StatesManager.State.MENU;
		}

		private static void OnMusicDisabled()
		{
			// Only the reference is dropped. The track node itself is not stopped or destroyed
			// here.
			currentMusic = null;
		}

		private static void Fade(Telretor.Audio.Reference reference)
		{
			if (previousState != global::StatesManager.currentState)
			{
				previousState = global::StatesManager.currentState;
				var music = currentMusic;

				// The outgoing track's tweens are stopped, its volume is faded to 0 over timeOut,
				// and it destroys itself when the sequence finishes. A local copy is used so the
				// callback keeps the old node after currentMusic is replaced.
				if (music)
				{
					music.StopTweens();
					music.Sequence
					(
						music.Volume(SettingsManager.music.timeOut, 0).SetEase(SettingsManager.music.CurveOut),
						music.Finish(() => music.Destroy())
					);
				}

				// Play returns null unless music is ENABLED, so this call relies
				// on the callers' state checks.
				currentMusic = Play(reference, true);
				// The new track starts silent at pitch 1 and rises to the reference volume over
				// timeIn.
				currentMusic.SetVolume(0f);
				currentMusic.SetPitch(1f);
				currentMusic.Sequence
				(
					currentMusic.Volume(SettingsManager.music.timeIn, reference.volume).SetEase(SettingsManager.music.CurveIn)
				);
			}
		}

		private static Node Play(Telretor.Audio.Reference reference, double pitch, double volume, bool loop = false)
		{
			switch (Telretor.Audio.Music.state)
			{
				case Telretor.Audio.Music.State.ENABLED:
					{
						return PoolsManager.CreateElement<Telretor.Audio.Entities.Music>().Play(reference, pitch, volume, loop);
					}
			}
			return null;
		}

		private static Node Play(Telretor.Audio.Reference reference, double pitch)
		{
			return Play(reference, pitch, reference.volume, false);
		}

		private static Node Play(Telretor.Audio.Reference reference, bool loop)
		{
			// The pitch is a random value between minRandomPitch and maxRandomPitch when
			// randomPitch is set. Otherwise it is the fixed pitch, and the volume always comes
			// from the reference.
			return Play(reference, reference.randomPitch ? Math.Random(reference.minRandomPitch, reference.maxRandomPitch) : reference.pitch,
				reference.volume, loop);
		}

		private static Node Play(Telretor.Audio.Reference reference)
		{
			return Play(reference, reference.randomPitch ? Math.Random(reference.minRandomPitch, reference.maxRandomPitch) : reference.pitch,
				reference.volume, false);
		}
	}
}
