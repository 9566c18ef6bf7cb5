/*
 * Shares a screenshot with text through an Android Java plugin and reports the outcome later. The
 * static constructor hooks Events.ShareSucceed and Events.ShareFailed to the public action field.
 * Each Picture call replaces that field with a wrapper that hides the loading overlay before
 * calling the caller's callback. Offline calls fail at once without touching the overlay.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace Telretor.Platform
{
    public static class Share
    {
        public enum Result
        {
            NONE,
            SUCCEED,
            FAILED
        }

        public static System.Action<Result> action;

        static Share()
        {
            Events.ShareSucceed += OnShareSucceed;
            Events.ShareFailed += OnShareFailed;
        }

        private static void OnShareSucceed()
        {
            if(action != null)
            {
                action(Result.SUCCEED);
            }
        }

        private static void OnShareFailed()
        {
            if(action != null)
            {
                action(Result.FAILED);
            }
        }

        /// <summary>
        /// Both connected network types take the same path; a status other than the three listed
        /// matches no case, so nothing happens and the callback is never called.
        /// </summary>
        public static void Picture(string text, System.Action<Result> action = null)
        {
            switch(Internet.Status())
            {
                case Internet.Type.WIFI:
                case Internet.Type.CARRIER:
                {
                    Events.OnLoadingShowed(() =>
                    {
                        // Runs inside the overlay callback, so the overlay is already up when
                        // Media.SaveScreenshot is given the RenderTexture loaded from Resources.
                        Media.SaveScreenshot((Resources.Load("Textures/texture", typeof(RenderTexture)) as RenderTexture));

                        // Set before the Java call so that a result event finds the wrapper;
                        // inside the lambda, action is the parameter captured from Picture, not
                        // this static field.
                        Share.action = (result) =>
                        {
                            Events.OnLoadingHidden(() =>
                            {
                                if(action != null)
                                {
                                    action(result);
                                }
                            });
                        };

                        using(AndroidJavaClass share = new AndroidJavaClass("com.telretor.share.Share"))
                        {
                            // Hands the Java class's static picture method a file under
                            // persistentDataPath and the text; the outcome comes back later
                            // through the Events hooks, not from this call.
                            share.CallStatic("picture", Application.persistentDataPath + "/share.picture.png", text);
                        }
                    });

                    break;
                }

                // Fails immediately, without showing the overlay.
                case Internet.Type.NONE:
                {
                    if(action != null)
                    {
                        action(Result.FAILED);
                    }

                    break;
                }
            }
        }

        [DllImport("__Internal")]
        private static extern void Share_Picture(string text);
    }
}
