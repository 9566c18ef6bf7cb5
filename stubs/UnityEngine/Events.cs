// Stand-in for UnityEngine.Events: UnityEvent. A UnityEvent calls its persistent listeners (an
// object and a method name, as a prefab names them; called by reflection with no arguments).
// Instantiate copies them, pointing them at the copies of their targets.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        private readonly List<KeyValuePair<Object, string>> persistentCalls = new List<KeyValuePair<Object, string>>();

        /// <summary>Adds a listener as a prefab names it: the parameterless method methodName of target.</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new KeyValuePair<Object, string>(target, methodName));
        }

        /// <summary>Calls the persistent listeners whose target is alive.</summary>
        protected void InvokePersistent()
        {
            foreach (var call in persistentCalls.ToArray())
            {
                if (!call.Key)
                {
                    continue;
                }
                MethodInfo method = FindMethod(call.Key.GetType(), call.Value);
                if (method == null)
                {
                    Console.Error.WriteLine("UnityEvent: " + call.Key.GetType().Name + " has no method " + call.Value + "().");
                    continue;
                }
                try
                {
                    method.Invoke(call.Key, null);
                }
                catch (TargetInvocationException e)
                {
                    Messages.LogException(e.InnerException);
                }
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        /// <summary>A new event of the same type with the persistent listeners' targets mapped (Instantiate).</summary>
        internal UnityEventBase CloneWith(Func<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var call in persistentCalls)
            {
                copy.persistentCalls.Add(new KeyValuePair<Object, string>(map(call.Key), call.Value));
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void Invoke()
        {
            InvokePersistent();
        }
    }
}
