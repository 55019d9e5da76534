// Stand-in for Unity's Android JNI bridge (AndroidJavaObject/Class) and AOT.MonoPInvokeCallback: calls to the activity are printed as "[native] ...".
using System;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    /// <summary>
    /// Every Java object is the stand-in activity. Calls print "[native] method arg1 arg2 ..." and return default;
    /// copyToClipboard keeps its text in <see cref="Clipboard"/> and returns 1. Answers come back only via `send`.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The last text the game copied to the phone's clipboard.</summary>
        public static string Clipboard { get; set; }

        public AndroidJavaObject(string className, params object[] args) { }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("activity");
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            object r = Invoke(methodName, args);
            return r is T ? (T)r : default(T);
        }

        object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            Out.Print("native", string.Join(" ", new[] { methodName }.Concat(args.Select(a => a == null ? "null" : a.ToString()))));
            if (methodName != "copyToClipboard") return null;
            Clipboard = args.Length > 0 ? args[0] as string : null;
            return 1;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
