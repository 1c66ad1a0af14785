// Stand-in for Unity's AndroidJavaClass / AndroidJavaObject: the Android side of the game (UnityPlayer's activity,
// the operator's billing and login SDK, analytics) on a device without that SDK. Each call is logged and answered
// as such a device answers: a purchase or a login answers unpaid / failed through the callback message the game
// waits for, Exit quits, analytics are dropped; the operator's switches (getSpecificFunction: the complaint button,
// the weekend gift) answer what CallJavaManager answers without the SDK. Only a test's own call to
// AnswerPaidForTests makes it answer paid.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        static bool paidForTests;
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        /// <summary>For tests only: the next purchases answer paid (true) or unpaid (false, the default).</summary>
        public static void AnswerPaidForTests(bool paid) { paidForTests = paid; }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            Console.WriteLine("[android] " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
            switch (methodName)
            {
                case "Billing": Answer((string)args[1], (string)args[2], paidForTests ? "SUCCESS;" : "FAIL;-1"); break;
                case "Login": Answer((string)args[0], (string)args[1], "FAIL;"); break;
                case "Exit": Application.Quit(); break;
                case "isMusicOn": return (T)(object)(-1);
                case "GetTDAppChannel": return (T)(object)"10001000";
                case "GetPhoneUseMobileType": return (T)(object)1;
                case "getSpecificFunction": return (T)(object)true;
            }
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T);
        }

        static void Answer(string receiver, string method, string result)
        {
            Engine.Later(() =>
            {
                GameObject go = GameObject.Find(receiver);
                if (go != null) go.SendMessage(method, result);
            });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
