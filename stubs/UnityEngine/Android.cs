// Stand-in for the Unity engine: the Java bridge, which only logs each call and returns defaults.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; Debug.Log("AndroidJavaObject " + className); }
        void Logged(string kind, string method) { Debug.Log(kind + " " + className + "." + method); }
        public void Call(string methodName, params object[] args) { Logged("Call", methodName); }
        /// <summary>
        /// Returns default(T) without calling Java, unlike Unity, which invokes the Java method.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) { Logged("Call", methodName); return default(T); }
        public void CallStatic(string methodName, params object[] args) { Logged("CallStatic", methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { Logged("CallStatic", methodName); return default(T); }
        public T GetStatic<T>(string fieldName) { Logged("GetStatic", fieldName); return default(T); }
        /// <summary>
        /// Empty here; Unity releases the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public delegate void AndroidJavaRunnable();

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
