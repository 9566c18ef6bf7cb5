/*
 * User-facing vibration switch, persisted through StorageManager under states.vibration. state is
 * read when the class is first used and defaults to ENABLED. Vibrate forwards to
 * Platform.Vibration only while vibration is enabled. Both change methods raise the matching
 * Events notification and save.
 */
namespace Telretor
{
    using Platform;

    public class Vibration
    {
        public enum State
        {
            ENABLED,
            DISABLED
        }

        public enum Style
        {
            NONE,

            LIGHT,
            MEDIUM,
            HEAVY
        }

        /// <summary>
        /// Stored as an int; a stored value outside the enum casts without error and then matches
        /// neither case in Vibrate, so nothing vibrates.
        /// </summary>
        public static State state = (State) Managers.StorageManager.GetInt("states.vibration", (int) State.ENABLED);

        public Vibration()
        {
        }

        public static void Vibrate(Style style)
        {
            switch(state)
            {
                case State.ENABLED:
                {
                    // Delegates to the platform layer, which decides whether the device actually
                    // vibrates.
                    Platform.Vibration.Vibrate(style);
                    Deployment.Log("Vibration", string.Format("Vibrate({0})", style));

                    break;
                }

                case State.DISABLED:
                {
                    break;
                }
            }
        }

        public static bool Available()
        {
            return Platform.Vibration.Available();
        }

        /// <summary>
        /// An equal state is a no-op: no event, log or save, and the current state is returned.
        /// </summary>
        public static State ChangeState(State state)
        {
            if(Vibration.state != state)
            {
                Vibration.state = state;

                switch(state)
                {
                    case State.ENABLED:
                    {
                        Events.OnVibrationEnabled();
                        break;
                    }

                    case State.DISABLED:
                    {
                        Events.OnVibrationDisabled();
                        break;
                    }
                }

                Deployment.Log("Vibration", string.Format("ChangeState({0})", state));
                SaveState();
            }
        
            return Vibration.state;
        }

        /// <summary>
        /// Unlike ChangeState, this always saves; an out-of-range state matches neither case, so it
        /// is saved back unchanged with no event.
        /// </summary>
        public static State ToggleState()
        {
            switch(state)
            {
                case State.ENABLED:
                {
                    state = State.DISABLED;
                    Events.OnVibrationDisabled();

                    break;
                }

                case State.DISABLED:
                {
                    state = State.ENABLED;
                    Events.OnVibrationEnabled();

                    break;
                }
            }

            Deployment.Log("Vibration", string.Format("ToggleState"));

            SaveState();
            return state;
        }

        private static void SaveState()
        {
            Managers.StorageManager.SetInt("states.vibration", (int) state);
            Managers.StorageManager.Save();

            Deployment.Log("Vibration", string.Format("SaveState"));
        }
    }
}
