/*
 * Serializable ad configuration tree held by TelretorSettings.ad, with one struct for each ad
 * format. Each format has a DisplaySettings switch, and interstitial, incentivized and video also
 * take a FetchSettings mode. Each nested editor struct carries an availability flag, a timeout and
 * Ad.Result responses. Banners use their own BannerDisplaySettings instead of the shared switch.
 * Unity stores enum fields by numeric value, so reordering or inserting enum members changes what
 * existing assets mean.
 */
using System;
using UnityEngine;

using Telretor.Platform;

namespace Telretor
{
    [Serializable]
    public class AdSettings
    {
        [Serializable]
        public struct PromotionEditorSettings
        {
            public bool available;
            public float timeout;

            public Ad.Result[] responses;
        }

        [Serializable]
        public struct PromotionSettings
        {
            public DisplaySettings display;
            public PromotionEditorSettings editor;
        }

        [Serializable]
        public struct InterstitialEditorSettings
        {
            public bool available;
            public float timeout;

            public Ad.Result[] responses;
        }

        [Serializable]
        public struct InterstitialSettings
        {
            public DisplaySettings display;
            public FetchSettings fetch;

            /// <summary>
            /// frequency and time are plain ints with no range check or unit applied in this
            /// struct.
            /// </summary>
            public int frequency;
            public int time;

            public InterstitialEditorSettings editor;
        }

        [Serializable]
        public struct IncentivizedEditorSettings
        {
            public bool available;
            public float timeout;

            public Ad.Result[] responses;
        }

        [Serializable]
        public struct IncentivizedSettings
        {
            public DisplaySettings display;
            public FetchSettings fetch;

            public IncentivizedEditorSettings editor;
        }

        [Serializable]
        public struct SquareSettings
        {
            public DisplaySettings display;
            public int frequency;
        }

        public enum BannerDisplaySettings
        {
            NONE,
            STATIC,

            STATIC_MENU,
            STATIC_GAME,
            STATIC_FINISH,

            DYNAMIC,
        }

        [Serializable]
        public struct BannerSettings
        {
            public BannerDisplaySettings display;
        }

        [Serializable]
        public struct VideoEditorSettings
        {
            public bool available;
            public float timeout;

            /// <summary>
            /// Video keeps a single response, while the other editor structs keep an array.
            /// </summary>
            public Ad.Result response;
        }

        [Serializable]
        public struct VideoSettings
        {
            public DisplaySettings display;
            public FetchSettings fetch;

            public VideoEditorSettings editor;
        }

        /// <summary>
        /// NONE is the zero value, so a newly added field of this type defaults to no display.
        /// </summary>
        public enum DisplaySettings
        {
            NONE,
            DISPLAY
        }

        /// <summary>
        /// NONE is the zero value here too, so an unset fetch field means no fetching.
        /// </summary>
        public enum FetchSettings
        {
            NONE,
            
            STATIC,
            DYNAMIC
        }

        public PromotionSettings promotion;

        public SquareSettings square;
        public BannerSettings banner;

        public InterstitialSettings interstitial;
        public IncentivizedSettings incentivized;
        public VideoSettings video;
    }
}
