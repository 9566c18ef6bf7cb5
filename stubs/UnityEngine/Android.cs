// Stand-in for UnityEngine's Java bridge (AndroidJavaObject, AndroidJavaClass) and for the Java side
// of the phone that it reaches: there is no Java here. The plug-ins the framework calls answer as a
// phone with no purchases would, and send their results to the object named "events" as the native
// side does (by message name and a string):
//   com.telretor.internet.Internet   Status() is WIFI (1): the network is reachable.
//   com.telretor.purchases.Purchase  Purchase(id) answers OnPurchase("Cancelled"), Restore() answers
//                                    OnRestore("Failed"): nothing is paid. Only a test may set
//                                    Billing.paid, and then they answer "Succeed".
//   com.telretor.share.Share         picture(path, text) writes the text out and answers OnShare("Succeed").
//   com.telretor.media.Media         open*(...) writes the page it would open, and opens nothing.
// Any other class or method does nothing and answers the type's default value.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The store's answer to a purchase or a restore: unpaid unless a test pays.</summary>
    public static class Billing
    {
        public static bool paid;
    }

    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (className == "com.telretor.internet.Internet" && methodName == "Status")
            {
                return (T)(object)1;
            }
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            switch (className)
            {
                case "com.telretor.purchases.Purchase":
                    if (methodName == "Purchase")
                    {
                        Send("OnPurchase", Billing.paid ? "Succeed" : "Cancelled");
                    }
                    else if (methodName == "Restore")
                    {
                        Send("OnRestore", Billing.paid ? "Succeed|" + Application.identifier + ".noads" : "Failed");
                    }
                    break;
                case "com.telretor.share.Share":
                    Console.WriteLine("Share: " + args[1]);
                    Send("OnShare", "Succeed");
                    break;
                case "com.telretor.media.Media":
                    Console.WriteLine(methodName + ": " + string.Join(" ", args.Select(arg => arg.ToString())));
                    break;
            }
        }

        /// <summary>Calls methodName(parameter) on the live object named "events", as UnitySendMessage does.</summary>
        private static void Send(string methodName, string parameter)
        {
            GameObject events = PlayerLoop.LiveObjects().FirstOrDefault(go => go.name == "events" && go.activeInHierarchy);
            if (events != null)
            {
                PlayerLoop.SendMessageToObject(events, methodName, parameter);
            }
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
