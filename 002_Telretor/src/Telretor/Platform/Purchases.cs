using System;
using System.Runtime.InteropServices;


using UnityEngine;

namespace Telretor.Platform
{
    public static class Purchases
    {
        public enum Result
        {
            NONE,
            SUCCEED,
            CANCELED,
            FAILED
        }

        public static Action<Result> action;
        public static Action<Result,string> restore;

        [DllImport("__Internal")]
        private static extern void Purchases_Initialize();

        [DllImport("__Internal")]
        private static extern void Purchases_Purchase(string id);

        [DllImport("__Internal")]
        private static extern bool Purchases_Restore();

        static Purchases()
        {
            Events.PurchaseSucceed += OnPurchaseSucceed;
            Events.PurchaseFailed += OnPurchaseFailed;
            Events.PurchaseCancelled += OnPurchaseCancelled;
            Events.RestoreSucceed += OnRestoreSucceed;
            Events.RestoreFailed += OnRestoreFailed;
        }

        static void OnPurchaseSucceed()
        {
            if(action != null)
            {
                action.Invoke(Result.SUCCEED);
                action = null;
            }
        }

        static void OnPurchaseFailed()
        {
            if (action != null)
            {
                action.Invoke(Result.FAILED);
                action = null;
            }
        }

        static void OnPurchaseCancelled()
        {
            if(action != null)
            {
                action.Invoke(Result.CANCELED);
                action = null;
            }
        }

        static void OnRestoreSucceed(string index)
        {
            if (restore != null)
            {
                restore.Invoke(Result.SUCCEED, index);
                restore = null;
            }
        }

        static void OnRestoreFailed()
        {
            if (restore != null)
            {
                restore.Invoke(Result.FAILED, string.Empty);
                restore = null;
            }
        }

        public static void Initialize()
        {
#if UNITY_IOS  && !UNITY_EDITOR
            Purchases_Initialize();
#elif UNITY_ANDROID && !UNITY_EDITOR
            new AndroidJavaClass("com.telretor.purchases.Purchase").CallStatic("Initialize");
#else

#endif
        }

        public static void Purchase(string id, Action<Result> action)
        {
            Internet.Type internet = Internet.Status();
            if(internet != Internet.Type.NONE)
            {
                Events.OnLoadingShowed(delegate ()
                {
#if UNITY_IOS  && !UNITY_EDITOR
                    Purchases_Purchase(string.Format("{0}.{1}", Settings.GetApplicationBundle(), id));
                    Purchases.action = action;
#elif UNITY_ANDROID && !UNITY_EDITOR
                    Purchases.action = delegate(Result result)
                    {
                        Events.OnLoadingHidden(delegate ()
                        {
                            action(result);
                        });
                    };

                    new AndroidJavaClass("com.telretor.purchases.Purchase").CallStatic("Purchase", string.Format("{0}.{1}", Settings.GetApplicationBundle(), id));
#else

#endif
                });
            }
            else
            {
                action(Result.FAILED);
            }
        }

        public static void Restore(Action<Result,string> action)
        {
            Internet.Type internet = Internet.Status();
            if(internet != Internet.Type.NONE)
            {
                Events.OnLoadingShowed(delegate ()
                {
#if UNITY_IOS  && !UNITY_EDITOR
                    Purchases_Restore();
                    Purchases.restore = action;
#elif UNITY_ANDROID && !UNITY_EDITOR
                    Purchases.restore = delegate(Result result,string index)
                    {
                        Events.OnLoadingHidden(delegate ()
                        {
                            action(result, index);
                        });
                    };

                    new AndroidJavaClass("com.telretor.purchases.Purchase").CallStatic("Restore");
#else

#endif
                });
            }
            else
            {
                action(Result.FAILED,string.Empty);
            }
        }
    }
}
