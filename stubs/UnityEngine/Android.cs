// Stand-in for UnityEngine's Java bridge (AndroidJavaObject, AndroidJavaClass): there is no Java
// here, so static calls do nothing and calls that answer give the type's default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        /// <summary>Returns default(T): no Java method runs.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        /// <summary>Does nothing: no Java method runs.</summary>
        public void CallStatic(string methodName, params object[] args)
        {
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
