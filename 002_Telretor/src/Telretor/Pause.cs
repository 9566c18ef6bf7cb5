/*
 * Schedules callbacks on DOTween timers: each call builds a sequence that waits and then runs the
 * action, starting on its own, and the named variants tag it with an id. P, Resume and Stop pause,
 * replay or kill every tween carrying that id at once.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Pause
    {
        public static void Delay(double time, TweenCallback action)
        {
            DOTween.Sequence()
                .AppendInterval((float)time)
                .AppendCallback(action);
        }

        public static void Delay(double time, string name, TweenCallback action)
        {
            DOTween.Sequence()
                .AppendInterval((float)time)
                .AppendCallback(action)
                .SetId(name);
        }

        public static void Repeat(int count, string name, TweenCallback action)
        {
            // The wait is fixed at one second and repeats with each loop, so a count of 3 runs the
            // action at about 1, 2 and 3 seconds.
            DOTween.Sequence()
                .AppendInterval(1f)
                .AppendCallback(action)
                .SetLoops(count)
                .SetId(name);
        }

        public static void Repeat(int count, double delay, string name, TweenCallback action)
        {
            DOTween.Sequence()
                .AppendInterval((float)delay)
                .AppendCallback(action)
                .SetLoops(count)
                .SetId(name);
        }

        public static void P(string name)
        {
            DOTween.Pause(name);
        }

        public static void Resume(string name)
        {
            DOTween.Play(name);
        }

        public static void Stop(string name)
        {
            DOTween.Kill(name);
        }
    }
}
