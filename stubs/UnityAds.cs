// Stand-in for the Unity Ads SDK: no network; every placement is ready once Initialize has been
// called, and every show plays nothing and reports ShowResult.Finished at once. Only the members
// the game scripts use.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>
    /// All state, the banner's included, is kept here so that it is cleared when the engine resets
    /// between scenes.
    /// </summary>
    public static class Advertisement
    {
        private static bool initialized;
        private static bool bannerLoaded;
        private static bool bannerShown;

        static Advertisement()
        {
            UnityEngine.Engine.OnReset += () =>
            {
                initialized = false;
                bannerLoaded = false;
                bannerShown = false;
            };
        }

        public static bool isInitialized
        {
            get { return initialized; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        /// <summary>
        /// The SDK refills a placement by itself after a show, so every placement stays ready.
        /// </summary>
        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        /// <summary>Reports Failed if Initialize was not called, Finished otherwise.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = initialized ? ShowResult.Finished : ShowResult.Failed;
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }

        public static class Banner
        {
            public static bool isLoaded
            {
                get { return bannerLoaded; }
            }

            public static bool isShown
            {
                get { return bannerShown; }
            }

            public static void Load()
            {
                bannerLoaded = true;
            }

            /// <summary>Does nothing until the banner is loaded.</summary>
            public static void Show()
            {
                if (bannerLoaded)
                {
                    bannerShown = true;
                }
            }

            public static void Hide()
            {
                bannerShown = false;
            }
        }
    }
}
