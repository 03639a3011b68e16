// Stand-in for the Unity engine (AndroidJavaObject, AndroidJavaClass): this machine is not Android, so calls do nothing and return defaults.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) => default;
        public void CallStatic(string methodName, params object[] args) { }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => default;
        public FieldType GetStatic<FieldType>(string fieldName) => default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
