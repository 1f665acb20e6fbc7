// Stand-in for the Unity engine's Android bridge (AndroidJavaObject/AndroidJavaClass): no device here, calls are recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public class CallRecord
        {
            public string className;
            public string method;
            public object[] args;
        }

        // Every construction ("<init>"), call and static read, in order.
        public static List<CallRecord> Calls = new List<CallRecord>();

        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("<init>", args);
        }

        // Objects handed back by calls, and classes, are not constructions.
        internal AndroidJavaObject(string className, bool record)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Result<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Record(fieldName, new object[0]);
            return Result<T>(fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Result<T>(methodName);
        }

        public void Dispose()
        {
        }

        private void Record(string method, object[] args)
        {
            Calls.Add(new CallRecord { className = className, method = method, args = args });
        }

        // An object result is a new object named "<class>.<member>"; anything else is default.
        private T Result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(className + "." + member, false);
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, false)
        {
        }
    }
}
