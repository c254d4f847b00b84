// Stand-in for the Heyzap ad SDK: once started, a fetch makes one ad available; showing it prints and uses it up.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        internal static bool started;

        static HeyzapAds()
        {
            Engine.OnReset += Reset;
        }

        static void Reset()
        {
            started = false;
        }

        public static void Start(string publisherId, int options)
        {
            if (started)
                return;
            started = true;
            Engine.Out("Ad: Heyzap ready");
        }
    }

    public static class HZInterstitialAd
    {
        static bool available;

        static HZInterstitialAd()
        {
            Engine.OnReset += Reset;
        }

        static void Reset()
        {
            available = false;
        }

        /// <summary>
        /// Any fetch after Start succeeds at once; Heyzap fetches over the network, where it can
        /// fail.
        /// </summary>
        public static void Fetch()
        {
            if (HeyzapAds.started)
                available = true;
        }

        public static bool IsAvailable()
        {
            return available;
        }

        public static void Show()
        {
            if (!available)
            {
                Debug.Log("Heyzap: no interstitial available");
                return;
            }
            available = false;
            Engine.Out("Ad: Heyzap interstitial shown");
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static bool available;
        internal static AdDisplayListener listener;

        static HZIncentivizedAd()
        {
            Engine.OnReset += Reset;
        }

        static void Reset()
        {
            available = false;
            listener = null;
        }

        public static void Fetch()
        {
            if (HeyzapAds.started)
                available = true;
        }

        public static bool IsAvailable()
        {
            return available;
        }

        /// <summary>
        /// The listener is stored but never called; Heyzap calls it as ads show, hide or complete.
        /// </summary>
        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }
    }
}
