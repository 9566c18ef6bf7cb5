using System.IO;
using System.Runtime.InteropServices;

using Telretor.Managers;

using UnityEngine;

namespace Telretor.Platform
{
    public class Media
    {
        [DllImport("__Internal")]
        private static extern void Media_OpenStore(string id, string bundle);

        [DllImport("__Internal")]
        private static extern void Media_OpenReview(string id, string bundle);

        [DllImport("__Internal")]
        private static extern void Media_OpenLink(string id);

        [DllImport("__Internal")]
        private static extern void Media_OpenApplication(string id, string bundle);

        [DllImport("__Internal")]
        private static extern void Media_OpenTwitter(string id, string name);

        [DllImport("__Internal")]
        private static extern void Media_OpenFacebook(string id);

        [DllImport("__Internal")]
        private static extern void Media_OpenInstagram(string id);

        [DllImport("__Internal")]
        private static extern void Media_OpenYoutube(string id);

        private static Texture2D screenshot = null;

        public static void OpenReview()
        {
            if (StorageManager.GetBool("media.review") == false)
            {
                StorageManager.SetBool("media.review", true);
                StorageManager.Save();
                Media.OpenStore();
            }
            else
            {
                Media.OpenStore();
            }

            
            Deployment.Log("Media", string.Format("OpenReview"));
        }

        public static void OpenStore()
        {
            Media.OpenStore(Settings.GetApplicationID(), Settings.GetApplicationBundle());
            Deployment.Log("Media", string.Format("OpenStore"));
        }

        public static void OpenStore(string id, string bundle)
        {
#if UNITY_IOS && !UNITY_EDITOR
            Media_OpenStore(id, bundle);
#elif UNITY_ANDROID && !UNITY_EDITOR
            new AndroidJavaClass("com.telretor.media.Media").CallStatic("openStore", id, bundle);
#else

#endif
            Deployment.Log("Media", string.Format("OpenStore({0}, {1})", id, bundle));
        }

        public static void OpenMail()
        {
            Deployment.Log("Media", string.Format("OpenMail"));
        }

        public static void OpenLink(string id)
        {
#if UNITY_IOS && !UNITY_EDITOR
            Media_OpenLink(id);
#elif UNITY_ANDROID && !UNITY_EDITOR
            new AndroidJavaClass("com.telretor.media.Media").CallStatic("openLink", id);
#else

#endif
            Deployment.Log("Media", string.Format("OpenLink({0})", id));
        }

        public static void OpenApplication(string id, string bundle)
        {
#if UNITY_IOS && !UNITY_EDITOR
            Media_OpenApplication(id,bundle);
#elif UNITY_ANDROID && !UNITY_EDITOR
            new AndroidJavaClass("com.telretor.media.Media").CallStatic("openApplication", id, bundle);
#else

#endif
            Deployment.Log("Media", string.Format("OpenApplication({0}, {1})", id, bundle));
        }

        public static void OpenTwitter(string id, string name)
        {
#if UNITY_IOS && !UNITY_EDITOR
            Media_OpenTwitter(id,name);
#elif UNITY_ANDROID && !UNITY_EDITOR
            new AndroidJavaClass("com.telretor.media.Media").CallStatic("openTwitter", id, name);
#else

#endif
            Deployment.Log("Media", string.Format("OpenTwitter({0}, {1})", id, name));
        }

        public static void OpenFacebook(string id)
        {
#if UNITY_IOS && !UNITY_EDITOR
            Media_OpenFacebook(id);
#elif UNITY_ANDROID && !UNITY_EDITOR
            new AndroidJavaClass("com.telretor.media.Media").CallStatic("openFacebook", id);
#else

#endif
            Deployment.Log("Media", string.Format("OpenFacebook({0})", id));
        }

        public static void OpenInstagram(string id)
        {
#if UNITY_IOS && !UNITY_EDITOR
            Media_OpenInstagram(id);
#elif UNITY_ANDROID && !UNITY_EDITOR
            new AndroidJavaClass("com.telretor.media.Media").CallStatic("openInstagram", id);
#else

#endif
            Deployment.Log("Media", string.Format("OpenInstagram({0})", id));
        }

        public static void OpenYoutube(string id)
        {
#if UNITY_IOS && !UNITY_EDITOR
            Media_OpenYoutube(id);
#elif UNITY_ANDROID && !UNITY_EDITOR
            new AndroidJavaClass("com.telretor.media.Media").CallStatic("openYoutube", id);
#else

#endif
            Deployment.Log("Media", string.Format("OpenYoutube({0})", id));
        }

        public static void OpenTwitter()
        {
            Media.OpenTwitter(Settings.GetTwitterID(Publisher.Type.TELRETOR), Settings.GetTwitterName(Publisher.Type.TELRETOR));
        }

        public static void OpenFacebook()
        {
            Media.OpenFacebook(Settings.GetFacebookID(Publisher.Type.TELRETOR));
        }

        public static void OpenInstagram()
        {
            Media.OpenInstagram(Settings.GetInstagramID(Publisher.Type.TELRETOR));
        }

        public static void OpenYoutube()
        {
            Media.OpenYoutube(Settings.GetYoutubeID(Publisher.Type.TELRETOR));
        }

        public static void OpenPublisherTwitter()
        {
            Media.OpenTwitter(Settings.GetTwitterID(Publisher.Type.NONE), Settings.GetTwitterName(Publisher.Type.NONE));
        }

        public static void OpenPublisherFacebook()
        {
            Media.OpenFacebook(Settings.GetFacebookID(Publisher.Type.NONE));
        }

        public static void OpenPublisherInstagram()
        {
            Media.OpenInstagram(Settings.GetInstagramID(Publisher.Type.NONE));
        }

        public static void OpenPublisherYoutube()
        {
            Media.OpenYoutube(Settings.GetYoutubeID(Publisher.Type.NONE));
        }

        public static void ChangeIcon(string id)
        {
        }

        public static void SaveScreenshot(RenderTexture texture)
        {
            // The active render texture is set back once the pixels are read.
            RenderTexture active = RenderTexture.active;
            RenderTexture.active = texture;
            // A texture of another size than the last one gets a screenshot of its own size.
            if(screenshot == null || screenshot.width != texture.width || screenshot.height != texture.height)
            {
                screenshot = new Texture2D(texture.width, texture.height);
            }
            screenshot.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
            screenshot.Apply();
            RenderTexture.active = active;

            File.WriteAllBytes(Application.persistentDataPath + "/share.picture.png", screenshot.EncodeToPNG());
        }
    }
}
