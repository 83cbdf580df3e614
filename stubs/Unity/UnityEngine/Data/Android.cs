// Stand-in for the engine: the Java bridge, which (as off Android) throws.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) => throw new Exception("AndroidJavaObject is only supported on Android");
        public void Call(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) => default;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
