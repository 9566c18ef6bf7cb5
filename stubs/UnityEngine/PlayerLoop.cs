// Stand-in for the Unity player's frame loop (the engine's own part, not a Unity API): it runs
// the MonoBehaviour messages, coroutines, physics steps and tweens frame by frame, at a
// fixed 1/60 s of unscaled time per frame. stubs/Player and the tests drive it:
//   PlayerLoop.Frame()        one frame;
//   PlayerLoop.Run(seconds)   frames until that much unscaled time has passed;
//   PlayerLoop.Pause(paused)  the app going to the background (true) and back (false);
//   PlayerLoop.Reset()        destroys every live object and starts the clock, Input, the
//                             PlayerPrefs cache and the tweens afresh (to boot the game again in
//                             one process).
// Order inside a frame: Start (for behaviours that need it); the fixed steps (FixedUpdate,
// physics); Update; coroutines that are due; DOTween; LateUpdate. Each phase runs over a snapshot,
// so objects may come and go meanwhile.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>The unscaled length of one frame.</summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>At most this many fixed steps in one frame (as Unity's maximum delta time).</summary>
        private const int MaxFixedSteps = 10;

        internal const double Epsilon = 1e-6;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();

        private static double fixedAccumulator;

        public static int frameCount
        {
            get { return Time.frameCount; }
        }

        #region Frames

        public static void Frame()
        {
            Time.m_FrameCount++;
            Time.m_UnscaledDeltaTime = FrameTime;
            Time.unscaledExact += FrameTime;
            Time.m_DeltaTime = FrameTime * Time.timeScale;
            Time.timeExact += Time.m_DeltaTime;

            behaviours.RemoveAll(b => b.isDestroyed);

            RunStarts();

            fixedAccumulator += Time.m_DeltaTime;
            float frameDelta = Time.m_DeltaTime;
            int steps = 0;
            while (fixedAccumulator >= Time.fixedDeltaTime - Epsilon && steps < MaxFixedSteps)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                steps++;
                Time.m_DeltaTime = Time.fixedDeltaTime;
                Dispatch("FixedUpdate");
                try
                {
                    Physics.Simulate(Time.fixedDeltaTime);
                }
                catch (Exception e)
                {
                    Messages.LogException(e);
                }
                Time.m_DeltaTime = frameDelta;
            }
            if (steps == MaxFixedSteps)
            {
                fixedAccumulator = 0;
            }

            Dispatch("Update");
            RunCoroutines();
            try
            {
                DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
            }
            catch (Exception e)
            {
                Messages.LogException(e);
            }
            Dispatch("LateUpdate");

            coroutines.RemoveAll(c => c.finished);
        }

        /// <summary>Runs frames until seconds of unscaled time have passed.</summary>
        public static void Run(float seconds)
        {
            double end = Time.unscaledExact + seconds;
            while (Time.unscaledExact < end - Epsilon)
            {
                Frame();
            }
        }

        /// <summary>Sends OnApplicationPause(paused) to every live behaviour.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.isDestroyed)
                {
                    Messages.Send(behaviour, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>
        /// Destroys every live object (with their OnDisable and OnDestroy), and clears the loop's
        /// lists, Time, Input, the PlayerPrefs cache and the tweens.
        /// </summary>
        public static void Reset()
        {
            for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (Object.IsAlive(go) && go.transform.parent == null)
                    {
                        Object.Destroy(go);
                    }
                }
                foreach (GameObject go in objects.ToArray())
                {
                    Object.Destroy(go);
                }
            }
            objects.Clear();
            behaviours.Clear();
            foreach (Coroutine coroutine in coroutines)
            {
                coroutine.Finish();
            }
            coroutines.Clear();
            fixedAccumulator = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.ClearCache();
            DG.Tweening.DOTween.Clear();
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started || behaviour.isDestroyed || !behaviour.enabledState)
                {
                    continue;
                }
                behaviour.started = true;
                object result = Messages.Send(behaviour, "Start");
                if (result is System.Collections.IEnumerator && behaviour.enabledState)
                {
                    behaviour.StartCoroutine((System.Collections.IEnumerator)result);
                }
            }
        }

        /// <summary>Sends message to each started, live, active and enabled behaviour.</summary>
        private static void Dispatch(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && behaviour.enabledState && !behaviour.isDestroyed)
                {
                    Messages.Send(behaviour, message);
                }
            }
        }

        #endregion

        #region Objects

        /// <summary>Goes up whenever an object or a component comes or goes.</summary>
        internal static int structureVersion;

        internal static void RegisterObject(GameObject go)
        {
            structureVersion++;
            objects.Add(go);
        }

        internal static void UnregisterObject(GameObject go)
        {
            structureVersion++;
            objects.Remove(go);
        }

        /// <summary>The live GameObjects, in creation order.</summary>
        internal static List<GameObject> LiveObjects()
        {
            return objects;
        }

        internal static void RegisterBehaviour(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
        }

        /// <summary>
        /// Sends a message with one argument (OnTriggerEnter(Collider), OnCollisionEnter(Collision),
        /// ...) to every behaviour of a live, active object, enabled or not, as Unity does.
        /// </summary>
        internal static void SendMessageToObject(GameObject go, string message, object arg)
        {
            if (!Object.IsAlive(go) || go.isAsset || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.ComponentList().ToArray())
            {
                if (component is MonoBehaviour && component.awoken && !component.isDestroyed)
                {
                    Messages.Send(component, message, arg);
                }
            }
        }

        #endregion

        #region Coroutines

        internal static void AddCoroutine(Coroutine coroutine)
        {
            coroutines.Add(coroutine);
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.finished)
                {
                    continue;
                }
                if (!Object.IsAlive(coroutine.owner))
                {
                    coroutine.Finish();
                    continue;
                }
                if (coroutine.IsReady())
                {
                    coroutine.Step();
                }
            }
        }

        /// <summary>Stops owner's coroutines started by methodName, or all of them for null.</summary>
        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (ReferenceEquals(coroutine.owner, owner) && (methodName == null || coroutine.methodName == methodName))
                {
                    coroutine.Finish();
                }
            }
        }

        #endregion
    }
}
