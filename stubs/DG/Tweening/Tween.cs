// Stand-in for DOTween's Tween: the base of tweeners and sequences. It holds the playhead logic
// both share: delay, loops, completion, callbacks and kill.
using System;
using System.Reflection;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        /// <summary>Any value DOTween.Kill/Pause/Play/Complete can find the tween by.</summary>
        public object id;
        /// <summary>The object the tween animates, also matched by DOTween.Kill/Pause/Play/Complete.</summary>
        public object target;
        /// <summary>Multiplies the time a standalone tween advances by.</summary>
        public float timeScale = 1f;

        /// <summary>False once the tween is killed.</summary>
        public bool active { get; internal set; }
        /// <summary>True once the tween has started playing, after its delay.</summary>
        public bool playedOnce { get; internal set; }
        /// <summary>Time within the current loop, delay excluded.</summary>
        public float position { get; internal set; }

        internal float duration;
        internal float delay;
        internal float elapsedDelay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.Unset;
        internal AnimationCurve easeCurve;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal bool isRelative;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool started;
        internal int completedLoops;
        internal Sequence parent;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;
        internal TweenCallback onStepComplete;
        internal TweenCallback onUpdate;

        bool moving;
        float moveTarget;
        bool forceLastLoop;
        bool killAfterMove;

        internal Tween()
        {
            active = true;
        }

        internal abstract Ease DefaultEase { get; }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        /// <summary>Playhead over all loops; a finished loop counts once even while position sits at its end.</summary>
        internal float FullPosition
        {
            get
            {
                int loopsBefore = position >= duration && completedLoops > 0 ? completedLoops - 1 : completedLoops;
                return loopsBefore * duration + position;
            }
        }

        /// <summary>True in the loops a Yoyo tween plays backwards.</summary>
        internal bool IsBackwardLoop
        {
            get { return loopType == LoopType.Yoyo && completedLoops % 2 == 1; }
        }

        /// <summary>Reads the start values (called once, when the playhead first reaches the tween).</summary>
        internal virtual void Startup()
        {
        }

        /// <summary>Moves the playhead inside the current loop from one loop time to another, firing what it passes.</summary>
        internal abstract void Step(float from, float to, bool loopEnd);

        /// <summary>Shows the given loop time without firing callbacks.</summary>
        internal abstract void Render(float time);

        /// <summary>Prepares the next loop (sequences rewind or shift their children).</summary>
        internal virtual void OnNewLoop()
        {
        }

        /// <summary>Moves the values on by one full play, for an Incremental parent.</summary>
        internal virtual void ShiftIncrement()
        {
        }

        internal virtual void ResetIncrements()
        {
        }

        internal virtual void KillChildren()
        {
        }

        internal float EaseValue(float t)
        {
            if (easeCurve != null)
            {
                return EvaluateCurve(easeCurve, t);
            }
            return EaseFunctions.Evaluate(ease == Ease.Unset ? DefaultEase : ease, t);
        }

        /// <summary>Uses the curve's Evaluate(float) when the AnimationCurve stand-in has one, else a straight line.</summary>
        static float EvaluateCurve(AnimationCurve curve, float t)
        {
            MethodInfo evaluate = curve.GetType().GetMethod("Evaluate", new Type[] { typeof(float) });
            if (evaluate == null || evaluate.ReturnType != typeof(float))
            {
                return t;
            }
            return (float)evaluate.Invoke(curve, new object[] { t });
        }

        /// <summary>Advances a standalone tween by dt (its delay first).</summary>
        internal void Update(float dt)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                {
                    return;
                }
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            MoveTo(FullPosition + dt);
            if (active)
            {
                onUpdate?.Invoke();
            }
        }

        /// <summary>Places a tween nested in a sequence at the given time of its own (delay included).</summary>
        internal void ParentGoto(float local)
        {
            if (!active)
            {
                return;
            }
            float t = local - delay;
            if (t < 0f)
            {
                if (!started)
                {
                    return;
                }
                t = 0f;
            }
            if (isComplete && t >= FullDuration)
            {
                return;
            }
            MoveTo(t);
            if (active)
            {
                onUpdate?.Invoke();
            }
        }

        /// <summary>
        /// Moves the playhead to a position over all loops (delay excluded). Going forward it fires the
        /// callbacks passed, loop and completion events; going back it only shows the new position.
        /// </summary>
        internal void MoveTo(float to)
        {
            if (!active)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
                if (!active)
                {
                    return;
                }
            }
            playedOnce = true;
            if (to < FullPosition)
            {
                Place(to);
                return;
            }
            if (isComplete || moving)
            {
                return;
            }
            moving = true;
            moveTarget = to;
            while (active && !isComplete)
            {
                float stepTarget = moveTarget;
                float local = stepTarget - completedLoops * duration;
                bool lastLoop = forceLastLoop || (loops >= 0 && completedLoops + 1 >= loops);
                bool loopEnd = local >= duration || (lastLoop && stepTarget >= FullDuration);
                if (!loopEnd)
                {
                    float from = position;
                    position = local;
                    Step(from, local, false);
                    if (moveTarget == stepTarget)
                    {
                        break;
                    }
                    continue;
                }
                float start = position;
                position = duration;
                Step(start, duration, true);
                if (!active)
                {
                    break;
                }
                completedLoops++;
                lastLoop = lastLoop || forceLastLoop;
                if (lastLoop)
                {
                    isComplete = true;
                    isPlaying = false;
                }
                onStepComplete?.Invoke();
                if (!active)
                {
                    break;
                }
                if (isComplete)
                {
                    onComplete?.Invoke();
                    break;
                }
                position = 0f;
                OnNewLoop();
                if (duration <= 0f && loops < 0 && moveTarget == stepTarget)
                {
                    // An endless loop of length zero runs one loop per move.
                    break;
                }
            }
            moving = false;
            if (killAfterMove)
            {
                killAfterMove = false;
                DoKill(false);
            }
        }

        /// <summary>Shows a position over all loops without firing anything.</summary>
        internal void Place(float to)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            isComplete = false;
            forceLastLoop = false;
            int loop = duration > 0f ? (int)MathF.Floor(to / duration) : 0;
            if (loops >= 0 && loop > loops - 1)
            {
                loop = loops - 1;
            }
            if (loop < 0)
            {
                loop = 0;
            }
            completedLoops = loop;
            position = Math.Clamp(to - loop * duration, 0f, duration);
            Render(position);
        }

        /// <summary>Resets the playhead to the start without showing it (the next move shows it).</summary>
        internal virtual void ResetSilently()
        {
            completedLoops = 0;
            position = 0f;
            isComplete = false;
            forceLastLoop = false;
        }

        /// <summary>Jumps to the end (an endless tween to the end of its current loop), firing what it passes.</summary>
        internal void DoComplete()
        {
            if (!active || isComplete)
            {
                return;
            }
            if (loops < 0)
            {
                forceLastLoop = true;
            }
            elapsedDelay = delay;
            if (moving)
            {
                moveTarget = float.PositiveInfinity;
                return;
            }
            MoveTo(float.PositiveInfinity);
        }

        internal void DoKill(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                if (moving)
                {
                    // Called from one of its own callbacks: the running move goes on to the end, then kills.
                    DoComplete();
                    killAfterMove = true;
                    return;
                }
                DoComplete();
                if (!active)
                {
                    return;
                }
            }
            active = false;
            isPlaying = false;
            DOTween.Remove(this);
            KillChildren();
            onKill?.Invoke();
        }

        internal void DoRestart()
        {
            if (!active)
            {
                return;
            }
            ResetIncrements();
            elapsedDelay = 0f;
            if (started)
            {
                Place(0f);
            }
            isComplete = false;
            forceLastLoop = false;
            isPlaying = true;
        }

        /// <summary>Marks this tween (and its children) killed without calling anything.</summary>
        internal void Deactivate()
        {
            active = false;
            isPlaying = false;
            KillChildren();
        }
    }
}
