/*
 * Keeps a single global music state: enabled, disabled, or paused while an ad or application pause
 * holds it. The static constructor loads the stored choice and subscribes to application, music
 * and ad events. Every state change goes through ChangeState or ToggleState, which raise the
 * matching music event. The handlers for those events then stop, pause or resume every active
 * pooled Music node. State is persisted after each change.
 */
using System.Runtime.InteropServices;
using Telretor.Managers;
using Telretor.Audio.Entities;
using Telretor.Platform;

namespace Telretor.Audio
{
    public static class Music
    {
        public enum State
        {
            ENABLED,
            DISABLED,
            PAUSED,
        }

        public static State state;

        /// <summary>
        /// Runs on first use of Music, so the subscriptions exist only once something has touched
        /// this class.
        /// </summary>
        static Music()
        {
            state = (State)StorageManager.GetInt("states.music", (int)State.ENABLED);
            
            if (Available() == false)
            {
                state = State.DISABLED;
            }

            Subscribe();
        }

        private static void Subscribe()
        {
            Events.ApplicationPaused += OnApplicationPaused;
            Events.ApplicationResumed += OnApplicationResumed;

            Events.MusicEnabled += OnMusicEnabled;
            Events.MusicDisabled += OnMusicDisabled;
            Events.MusicPaused += OnMusicPaused;
            Events.MusicResumed += OnMusicResumed;

            Events.AdShowed += OnAdShowed;
            Events.AdHidden += OnAdHidden;
        }

        private static void Unsubscribe()
        {
        }

        /// <summary>
        /// Only a pause this class caused is undone; a player-disabled state stays disabled across
        /// resume.
        /// </summary>
        private static void OnApplicationResumed()
        {
            if (state == State.PAUSED)
            {
                ChangeState(State.ENABLED);
            }
        }

        /// <summary>
        /// Pauses only when the pause involves audio and music is currently ENABLED. If an ad-show
        /// event already set PAUSED, a following application pause finds PAUSED and does nothing.
        /// </summary>
        private static void OnApplicationPaused(bool audio)
        {
            if (audio == true)
            {
                if (state == State.ENABLED)
                {
                    ChangeState(State.PAUSED);
                }
            }
        }

        private static void OnMusicEnabled()
        {
            Resume();

            Deployment.Log("Music", string.Format("OnMusicEnabled"));
        }

        private static void OnMusicDisabled()
        {
            Stop();

            Deployment.Log("Music", string.Format("OnMusicDisabled"));
        }

        private static void OnMusicPaused()
        {
            Pause();

            Deployment.Log("Music", string.Format("OnMusicPaused"));
        }

        private static void OnMusicResumed()
        {
            Resume();

            Deployment.Log("Music", string.Format("OnMusicResumed"));
        }

        /// <summary>
        /// Banner and square ads are not listed, so they leave music playing. Example: ENABLED,
        /// then an interstitial shows, so the state becomes PAUSED and MusicPaused pauses every
        /// active node. When it hides, ENABLED and MusicResumed resume them.
        /// </summary>
        private static void OnAdShowed(Ad.Type type)
        {
            if (state != State.ENABLED)
            {
                return;
            }

            switch (type)
            {
                case Ad.Type.PROMOTION:
                case Ad.Type.INTERSTITIAL:
                case Ad.Type.INCENTIVIZED:
                case Ad.Type.VIDEO:
                    ChangeState(State.PAUSED);
                    break;
            }
        }

        /// <summary>
        /// Requires PAUSED, so an ad hiding after the player disabled music mid-ad does not turn
        /// music back on.
        /// </summary>
        private static void OnAdHidden(Ad.Type type)
        {
            if (state != State.PAUSED)
            {
                return;
            }

            switch (type)
            {
                case Ad.Type.PROMOTION:
                case Ad.Type.INTERSTITIAL:
                case Ad.Type.INCENTIVIZED:
                case Ad.Type.VIDEO:
                    ChangeState(State.ENABLED);
                    break;
            }
        }

        private static void Stop()
        {
            foreach (Telretor.Audio.Entities.Music sound in PoolsManager.GetPoolsActiveElements<Telretor.Audio.Entities.Music>())
            {
                sound.Stop();
            }

            Deployment.Log("Music", string.Format("Stop"));
        }

        /// <summary>
        /// Pauses the AudioSource directly, while Resume goes through the node's Resume, which
        /// unpauses the same source.
        /// </summary>
        private static void Pause()
        {
            foreach (Telretor.Audio.Entities.Music sound in PoolsManager.GetPoolsActiveElements<Telretor.Audio.Entities.Music>())
            {
                sound.source.Pause();
            }

            Deployment.Log("Music", string.Format("Pause"));
        }

        private static void Resume()
        {
            foreach (Telretor.Audio.Entities.Music sound in PoolsManager.GetPoolsActiveElements<Telretor.Audio.Entities.Music>())
            {
                sound.Resume();
            }

            Deployment.Log("Music", string.Format("Resume"));
        }

        [DllImport("__Internal")]
        private static extern bool Music_Available();

        /// <summary>
        /// Equal states are ignored, so no event fires and nothing is saved. Returns the resulting
        /// state.
        /// </summary>
        public static State ChangeState(State state)
        {
            if (Music.state != state)
            {
                State old = Music.state;
                Music.state = state;

                // ENABLED distinguishes a fresh enable (from DISABLED) from a resume (from
                // PAUSED). Moving to DISABLED or PAUSED raises its event whatever the old state
                // was.
                switch (state)
                {
                    case State.ENABLED:
                        switch (old)
                        {
                            case State.DISABLED:
                                Events.OnMusicEnabled();
                                break;

                            case State.PAUSED:
                                Events.OnMusicResumed();
                                break;
                        }
                        break;

                    case State.DISABLED:
                        Events.OnMusicDisabled();
                        break;

                    case State.PAUSED:
                        Events.OnMusicPaused();
                        break;
                }

                Deployment.Log("Music", string.Format("ChangeState({0})", state));

                // PAUSED is saved as ENABLED, so a launch after quitting during an ad starts with
                // music on.
                SaveState();
            }

            return Music.state;
        }

        /// <summary>
        /// No equality guard here: each call flips state and raises an event. PAUSED toggles to
        /// ENABLED through MusicEnabled, not MusicResumed, and both lead to Resume.
        /// </summary>
        public static State ToggleState()
        {
            switch (state)
            {
                case State.ENABLED:
                    state = State.DISABLED;
                    Events.OnMusicDisabled();
                    break;

                case State.DISABLED:
                case State.PAUSED:
                    state = State.ENABLED;
                    Events.OnMusicEnabled();
                    break;
            }

            Deployment.Log("Music", string.Format("ToggleState"));

            SaveState();

            return state;
        }
        
        private static void SaveState()
        {
            // Saved as the enum's int, under the key the static constructor reads; reordering
            // State or renaming the key changes what stored choices mean. PAUSED only lasts while
            // an ad or a pause holds the music, so the player's choice, ENABLED, is saved for it.
            StorageManager.SetInt("states.music", (int)(state == State.PAUSED ? State.ENABLED : state));
            StorageManager.Save();

            Deployment.Log("Music", string.Format("SaveState"));
        }

        public static bool Available()
        {
            return true;
        }
    }
}
