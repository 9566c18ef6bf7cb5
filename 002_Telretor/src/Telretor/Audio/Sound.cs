/*
 * Keeps a global sound on/off flag that is loaded from storage under "states.sound" and saved back
 * there. The static constructor reads the flag and subscribes to the enable and disable events.
 * ChangeState and ToggleState update the flag, raise the matching event and persist it. The
 * disable handler stops every active pooled sound entity.
 */
using Telretor.Managers;

namespace Telretor.Audio
{
  public static class Sound
  {
    public static State state;

    static Sound ()
    {
      // The enum is stored as its int value, so ENABLED is 0 and DISABLED is 1. With nothing
      // saved, sound starts enabled.
      state = (State) StorageManager.GetInt ("states.sound", (int) State.ENABLED);
      Subscribe ();
    }

    private static void Subscribe ()
    {
      Events.SoundEnabled += OnSoundEnabled;
      Events.SoundDisabled += OnSoundDisabled;
    }

    private static void OnSoundEnabled ()
    {
      Deployment.Log ("Sound", string.Format ("OnSoundEnabled"));
    }

    private static void OnSoundDisabled ()
    {
      Stop ();
      Deployment.Log ("Sound", string.Format ("OnSoundDisabled"));
    }

    private static void Stop ()
    {
      // Only elements the pool reports as active are stopped; the pool itself is left as it is.
      foreach (Telretor.Audio.Entities.Sound sound in PoolsManager.GetPoolsActiveElements<Telretor.Audio.Entities.Sound> ()) {
        sound.Stop ();
      }
      Deployment.Log ("Sound", string.Format ("Stop"));
    }

    public static State ChangeState (State state)
    {
      // Passing the current value does nothing, so there is no event and no save;
      // ChangeState(DISABLED) while DISABLED just returns DISABLED.
      if (Sound.state != state) {
        Sound.state = state;

        switch (state) {
          case State.ENABLED:
            Events.OnSoundEnabled ();
            break;
          case State.DISABLED:
            Events.OnSoundDisabled ();
            break;
        }

        Deployment.Log ("Sound", string.Format ("ChangeState({0})", state));
        SaveState ();
      }

      return Sound.state;
    }

    public static State ToggleState ()
    {
      // Unlike ChangeState, disabling raises the event before the flag flips, so SoundDisabled
      // handlers still see ENABLED, while enabling flips first; the flag is saved on every call.
      switch (state) {
        case State.ENABLED:
          Events.OnSoundDisabled ();
          state = State.DISABLED;
          break;
        case State.DISABLED:
          state = State.ENABLED;
          Events.OnSoundEnabled ();
          break;
      }

      Deployment.Log ("Sound", string.Format ("ToggleState"));
      SaveState ();

      return state;
    }

    private static void SaveState ()
    {
      StorageManager.SetInt ("states.sound", (int) state);
      StorageManager.Save ();
      Deployment.Log ("Sound", string.Format ("SaveState"));
    }

    public enum State
    {
      ENABLED = 0,
      DISABLED = 1,
    }
  }
}
