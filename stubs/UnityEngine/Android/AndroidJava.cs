// Stand-in for Unity's Java bridge (AndroidJavaClass/AndroidJavaObject) and for the Java side of the
// native plug-ins it reaches, found by their class name. The billing bridge answers every purchase
// through UnitySendMessage to its listener object "Android": unpaid (success=false) unless a test
// itself sets JavaBridges.PurchasesSucceed. The other bridges do nothing and answer no sign-in.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) => JavaBridges.Call(className, methodName, args);
        public T Call<T>(string methodName, params object[] args) => JavaBridges.Answer<T>(this, methodName, args);
        public void CallStatic(string methodName, params object[] args) => JavaBridges.Call(className, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => JavaBridges.Answer<T>(this, methodName, args);
        public T Get<T>(string fieldName) => default;
        public T GetStatic<T>(string fieldName) => default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class JavaBridges
    {
        /// <summary>Whether the billing bridge reports purchases as paid. Only a test sets it.</summary>
        public static bool PurchasesSucceed;

        static string Simple(string className) => className.Substring(className.LastIndexOf('.') + 1);

        internal static void Call(string className, string method, object[] args)
        {
            if (Simple(className) != "IabUnityBridge") return;
            string tag = args.Length > 0 ? args[0] + "" : "";
            if (method == "purchaseItem")
                Reply("OnPurchaseResult", "request=" + tag + ";success=" + (PurchasesSucceed ? "true" : "false"));
            else if (method == "getPurchasedItems")
                Reply("OnRestorePurchasedResult", "request=" + tag + ";success=false;message=");
        }

        internal static T Answer<T>(AndroidJavaObject on, string method, object[] args)
        {
            Call(on.className, method, args);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(on.className);
            if (typeof(T) == typeof(string) && method == "getPackageVersion") return (T)(object)Application.version;
            return default;
        }

        /// <summary>UnitySendMessage from the Java side: delivered on a later frame, as a native call back is.</summary>
        static void Reply(string method, string message) =>
            Engine.Later(() => GameObject.Find("Android")?.SendMessage(method, message));
    }
}
