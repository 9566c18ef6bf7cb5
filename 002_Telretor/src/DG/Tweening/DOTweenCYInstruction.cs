using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Contains various CustomYieldInstruction classes to be used as yields inside coroutines
    /// </summary>
    public static class DOTweenCYInstruction
    {
        /// <summary>Waits until the tween has completed</summary>
        public class WaitForCompletion : CustomYieldInstruction
        {
            /// <summary>
            /// Stored once at construction; every check below reads this same tween.
            /// </summary>
            private readonly Tween t;
            public WaitForCompletion(Tween tween) { t = tween; }

            public override bool keepWaiting
            {
                get {
                    // Ends the wait on completion or when the tween is killed, since a killed
                    // tween is no longer active and would otherwise be waited on forever.
                    return t.active && !t.IsComplete();
                }
            }
        }
        
        /// <summary>Waits until the tween has rewinded</summary>
        public class WaitForRewind : CustomYieldInstruction
        {
            private readonly Tween t;
            public WaitForRewind(Tween tween) { t = tween; }

            public override bool keepWaiting
            {
                get {
                    // Waits until the tween has played and its position, scaled by completed loops
                    // plus one, is back at zero; e.g. position 0.3 after one loop gives 0.6, so it
                    // keeps waiting.
                    return t.active && (!t.playedOnce || (t.position * (t.CompletedLoops() + 1)) > 0);
                }
            }
        }

        /// <summary>Waits until the tween has been killed<para>BEWARE: you can't restart a coroutine with one of these yields after a tween is killed,
        /// because in that case the tween is killed BEFORE the yield instruction is reached in code, so the yield will wait forever.</para></summary>
        public class WaitForKill : CustomYieldInstruction
        {
            private readonly Tween t;
            public WaitForKill(Tween tween) { t = tween; }

            public override bool keepWaiting
            {
                get {
                    return t.active;
                }
            }
        }

        /// <summary>Waits until the tween has gone through the given amount of loops (1 = first complete cycle, etc)</summary>
        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            private readonly Tween t;
            private readonly int elapsedLoops;
            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                t = tween;
                this.elapsedLoops = elapsedLoops;
            }

            public override bool keepWaiting
            {
                get {
                    // Counts full loops; with elapsedLoops 2 the wait ends once CompletedLoops
                    // reaches 2, or earlier if the tween is killed.
                    return t.active && t.CompletedLoops() < elapsedLoops;
                }
            }
        }
        
        /// <summary>Waits until the tween has reached the given position (loops included, 1 = first cycle complete, setting it to less than one cycle will wait for inside the 1st cycle, etc)</summary>
        public class WaitForPosition : CustomYieldInstruction
        {
            private readonly Tween t;
            private readonly float position;
            public WaitForPosition(Tween tween, float position)
            {
                t = tween;
                this.position = position;
            }

            public override bool keepWaiting
            {
                get {
                    // Compares position times completed loops plus one; e.g. position 0.4 after
                    // one completed loop gives 0.8, so a target of 1 keeps waiting.
                    return t.active && (t.position * (t.CompletedLoops() + 1)) < position;
                }
            }
        }

        /// <summary>Waits until the tween has started</summary>
        public class WaitForStart : CustomYieldInstruction
        {
            private readonly Tween t;
            public WaitForStart(Tween tween) { t = tween; }

            public override bool keepWaiting
            {
                get {
                    // Ends once the tween has played at least once, or when it is killed.
                    return t.active && !t.playedOnce;
                }
            }
        }
    }
}
