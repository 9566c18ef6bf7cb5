// Stand-in for UnityEngine's Behaviour and MonoBehaviour (enabled state, coroutines, Invoke), the
// yield instructions a coroutine may return, and the engine's message sending: MonoBehaviour
// messages (Awake, Start, Update, ...) are found by name on the script's runtime type, whatever their
// visibility, and an exception thrown by one is written to standard error, as Unity logs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (m_GameObject != null)
                {
                    RefreshEnabledState();
                }
            }
        }

        /// <summary>True from OnEnable to OnDisable: a live, enabled behaviour of an active object.</summary>
        public bool isActiveAndEnabled
        {
            get { return enabledState; }
        }

        internal override bool IsEnabledSelf()
        {
            return m_Enabled;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        #region Coroutines

        /// <summary>Runs routine up to its first yield now, then on from the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        /// <summary>Starts the parameterless method of that name that returns IEnumerator.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Messages.FindMethod(GetType(), methodName, 0);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Console.Error.WriteLine("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)method.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Messages.LogException(e.InnerException);
                return null;
            }
            return StartCoroutine(routine, methodName);
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (isDestroyed || m_GameObject.isAsset || !m_GameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine, methodName);
            PlayerLoop.AddCoroutine(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>Stops every coroutine of this behaviour started by that method name.</summary>
        public void StopCoroutine(string methodName)
        {
            PlayerLoop.StopCoroutines(this, methodName);
        }

        #endregion
    }

    #region Yield instructions

    public class YieldInstruction
    {
    }

    /// <summary>Waits the given seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A yield that keeps the coroutine waiting, one frame at a time, while keepWaiting is true.
    /// </summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>An operation that ends some time later; the stand-ins' operations end at once.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation(bool done)
        {
            isDone = done;
        }

        public bool isDone { get; internal set; }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }
    }

    /// <summary>A running coroutine: a stack of enumerators (nested IEnumerators run inside it).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            Routine,
            Operation
        }

        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal bool finished;

        internal Wait wait;
        internal int readyFrame;
        internal double until;
        internal Coroutine waitedRoutine;
        internal AsyncOperation waitedOperation;

        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Finish()
        {
            finished = true;
            stack.Clear();
        }

        /// <summary>Whether the thing waited for is over.</summary>
        internal bool IsReady()
        {
            if (finished)
            {
                return false;
            }
            if (Time.frameCount < readyFrame)
            {
                return false;
            }
            switch (wait)
            {
                case Wait.Seconds:
                    return Time.timeExact >= until - PlayerLoop.Epsilon;
                case Wait.Routine:
                    return waitedRoutine.finished;
                case Wait.Operation:
                    return waitedOperation.isDone;
                default:
                    return true;
            }
        }

        /// <summary>Runs the coroutine on to its next yield (or its end).</summary>
        internal void Step()
        {
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Messages.LogException(e);
                    Finish();
                    return;
                }
                if (finished)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Finish();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                if (current is Coroutine && ((Coroutine)current).finished)
                {
                    continue;
                }
                SetWait(current);
                return;
            }
        }

        private void SetWait(object current)
        {
            readyFrame = Time.frameCount + 1;
            waitedRoutine = null;
            waitedOperation = null;
            if (current is WaitForSeconds)
            {
                wait = Wait.Seconds;
                until = Time.timeExact + ((WaitForSeconds)current).seconds;
            }
            else if (current is Coroutine)
            {
                wait = Wait.Routine;
                waitedRoutine = (Coroutine)current;
            }
            else if (current is AsyncOperation)
            {
                wait = Wait.Operation;
                waitedOperation = (AsyncOperation)current;
            }
            else
            {
                wait = Wait.NextFrame;
            }
        }
    }

    #endregion

    /// <summary>Finds and calls MonoBehaviour messages by name.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInvoker> invokers = new Dictionary<(Type, string, int), MethodInvoker>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>
        /// The method of that name declared nearest the runtime type (down to MonoBehaviour), with
        /// parameterCount parameters; for one expected parameter, where no type declares such a
        /// method, a parameterless one also does.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            MethodInfo result;
            if (!methods.TryGetValue(key, out result))
            {
                result = FindDeclared(type, name, parameterCount);
                if (result == null && parameterCount == 1)
                {
                    result = FindDeclared(type, name, 0);
                }
                methods[key] = result;
            }
            return result;
        }

        private static MethodInfo FindDeclared(Type type, string name, int parameterCount)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && !method.IsGenericMethodDefinition && !method.IsAbstract && method.GetParameters().Length == parameterCount)
                    {
                        return method;
                    }
                }
            }
            return null;
        }

        private static MethodInvoker FindInvoker(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            MethodInvoker invoker;
            if (!invokers.TryGetValue(key, out invoker))
            {
                MethodInfo method = FindMethod(type, name, parameterCount);
                invoker = method != null ? MethodInvoker.Create(method) : null;
                invokers[key] = invoker;
            }
            return invoker;
        }

        /// <summary>True when the behaviour's type has that parameterless message.</summary>
        internal static bool Has(Component target, string message)
        {
            return FindInvoker(target.GetType(), message, 0) != null;
        }

        /// <summary>Calls the parameterless message if the type has it; returns what it returned.</summary>
        internal static object Send(Component target, string message)
        {
            MethodInvoker invoker = FindInvoker(target.GetType(), message, 0);
            if (invoker == null)
            {
                return null;
            }
            try
            {
                return invoker.Invoke(target);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        /// <summary>Calls the message with arg (or with no argument, if it takes none).</summary>
        internal static void Send(Component target, string message, object arg)
        {
            MethodInfo method = FindMethod(target.GetType(), message, 1);
            if (method == null)
            {
                return;
            }
            MethodInvoker invoker = FindInvoker(target.GetType(), message, 1);
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length == 1 && arg != null && !parameters[0].ParameterType.IsInstanceOfType(arg))
            {
                return;
            }
            try
            {
                if (parameters.Length == 1)
                {
                    invoker.Invoke(target, arg);
                }
                else
                {
                    invoker.Invoke(target);
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>Writes the exception to standard error the way Unity's console shows it.</summary>
        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            var text = new System.Text.StringBuilder(e.GetType().Name + ": " + e.Message);
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
            {
                // The engine's own reflection frames say nothing about the script.
                if (line.Contains("InvokeStub_") || line.Contains("System.Reflection.") || line.Contains("UnityEngine.Messages."))
                {
                    continue;
                }
                text.Append(Environment.NewLine).Append(line.TrimEnd('\r'));
            }
            Console.Error.WriteLine(text.ToString());
        }
    }
}
