// Stand-in for the Ketchapp promotion SDK (Ketchapp.KetchappPromo and KetchappCallbackBehaviour):
// no promotion or square is ever loaded, so requests do nothing and no callback is called; the
// player is never in a GDPR country.
using UnityEngine;

namespace Ketchapp
{
    public static class KetchappPromo
    {
        public class OnGDPRResultArgs
        {
            public bool HasBeenAccepted { get; set; }
        }

        public class OnPromotionResultArgs
        {
            public enum PromotionResultEnum
            {
                NotloadedPromotionOnly,
                LoadedPromotionOnly,
                AlreadyLoaded,
                FailedLoadingPromoAndSquare
            }

            public PromotionResultEnum PromotionResult { get; set; }
        }

        public static void RequestKetchappPromo()
        {
        }

        public static void FetchSquare()
        {
        }

        public static void ShowSquare(Vector2 position)
        {
        }

        public static void RemoveSquare()
        {
        }

        public static void ShowGDPR()
        {
        }

        public static bool IsInGDPRCountry()
        {
            return false;
        }
    }

    /// <summary>
    /// A behaviour the SDK tells about promotions, squares and the GDPR dialog. The stand-in never
    /// calls these.
    /// </summary>
    public abstract class KetchappCallbackBehaviour : MonoBehaviour
    {
        public virtual void OnGDPRResult(KetchappPromo.OnGDPRResultArgs result)
        {
        }

        public virtual void OnPromotionLoadResult(KetchappPromo.OnPromotionResultArgs result)
        {
        }

        public virtual void OnPromotionClosed()
        {
        }

        public virtual void OnSquareReady()
        {
        }
    }
}
