/*
 * Caches four settings objects from the platform's settings table so other managers can read them,
 * and looks up pattern settings by index on demand.
 */
using UnityEngine;

using DG.Tweening;

using Telretor;

using Settings = Telretor.Application.Settings;

namespace Telretor.Application.Managers
{
	public static class SettingsManager
	{		
		static public ApplicationSettings application;
		static public PatternSettings pattern;
		static public SoundSettings sound;
		static public Settings.MusicSettings music;

		/// <summary>
		/// Must run before the sound and vibration handlers read these fields, which stay null
		/// until then; each `as` cast also leaves a field null when its entry holds another type.
		/// </summary>
		static public void Initialize()
		{
			application = (Platform.Settings.GetSettings()["settings.application"] as ApplicationSettings);
			pattern = (Platform.Settings.GetSettings()["settings.pattern"] as PatternSettings);
			sound = (Platform.Settings.GetSettings()["settings.sound"] as SoundSettings);
			music = (Platform.Settings.GetSettings()["settings.music"] as Settings.MusicSettings);
		}

		static public Settings.PatternsSettings GetPatternSettings(int index)
		{
			// The key is built from the index, e.g. index 3 gives "pattern.3".
			return Platform.Settings.GetSettings()[string.Format("pattern.{0}", index)] as Settings.PatternsSettings;
		}

		static public Settings.PatternsSettings GetPatternSettings()
		{
			return GetPatternSettings(GeneratorManager.schemeIndex);
		}
	}
}
