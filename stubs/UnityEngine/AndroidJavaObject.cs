// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass (Java bridge: there is no device or Java VM).
// Each object keeps the class and arguments it was made with and records every call made on it; a call that returns an
// object gives a new object named after the call. Static fields come from a table of the Android values callers read
// (a phone on Android 8); a static object field gives the same object on every read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static readonly Dictionary<string, object> StaticFields = new Dictionary<string, object>
        {
            { "android.content.Intent.ACTION_SEND", "android.intent.action.SEND" },
            { "android.content.Intent.EXTRA_STREAM", "android.intent.extra.STREAM" },
            { "android.content.Intent.EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
            { "android.content.Intent.EXTRA_TEXT", "android.intent.extra.TEXT" },
            { "android.content.Intent.FLAG_GRANT_READ_URI_PERMISSION", 1 },
            { "android.os.Build$VERSION.SDK_INT", 26 },
        };

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            Arguments = args;
        }

        public string ClassName { get; }
        public object[] Arguments { get; }
        public List<KeyValuePair<string, object[]>> Calls { get; } = new List<KeyValuePair<string, object[]>>();

        public void Call(string methodName, params object[] args) => Record(methodName, args);

        public T Call<T>(string methodName, params object[] args) where T : AndroidJavaObject => (T)Record(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) where T : AndroidJavaObject => (T)Record(methodName, args);

        public T GetStatic<T>(string fieldName)
        {
            var key = ClassName + "." + fieldName;
            if (!StaticFields.ContainsKey(key) && typeof(T) == typeof(AndroidJavaObject))
                StaticFields[key] = new AndroidJavaObject(key);
            return (T)StaticFields[key];
        }

        AndroidJavaObject Record(string methodName, object[] args)
        {
            Calls.Add(new KeyValuePair<string, object[]>(methodName, args));
            return new AndroidJavaObject(ClassName + "." + methodName, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
