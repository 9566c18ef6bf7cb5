// Stand-in for DOTween's TweenExtensions: controlling and asking a tween (kill, pause, play,
// complete, restart, state). Each does nothing on a null or killed tween.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Kills the tween; complete first jumps it to its end, firing the callbacks it passes and OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.DoKill(complete);
            }
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isPlaying = false;
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.isComplete)
            {
                t.isPlaying = true;
            }
            return t;
        }

        /// <summary>Jumps to the end (an endless tween to the end of its current loop); an autokill tween is then killed.</summary>
        public static void Complete(this Tween t)
        {
            if (t == null || !t.active || t.isComplete)
            {
                return;
            }
            t.DoComplete();
            if (t.active && t.isComplete && t.autoKill && t.parent == null)
            {
                t.DoKill(false);
            }
        }

        /// <summary>Rewinds to the start (delay included, start values kept) and plays.</summary>
        public static void Restart(this Tween t)
        {
            if (t != null)
            {
                t.DoRestart();
            }
        }

        public static int CompletedLoops(this Tween t)
        {
            return t != null && t.active ? t.completedLoops : 0;
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && t.active && t.isComplete;
        }

        /// <summary>Length of one loop, or of all loops (infinity for endless ones), delay excluded.</summary>
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active)
            {
                return 0f;
            }
            return includeLoops ? t.FullDuration : t.duration;
        }

        public static int Loops(this Tween t)
        {
            return t != null && t.active ? t.loops : 0;
        }
    }
}
