// Stand-in for the Chartboost ad SDK: cached ads show at once (printed) and raise their close/complete events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        public readonly string name;

        CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError
    {
        Internal,
        InternetUnavailable,
        NetworkFailure,
        NoAdFound,
        SessionNotStarted,
        UserCancellation
    }

    public static class Chartboost
    {
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didCloseInterstitial;

        static bool created;
        static bool autoCache = true;
        static readonly HashSet<string> interstitials = new HashSet<string>();
        static readonly HashSet<string> rewardedVideos = new HashSet<string>();

        static Chartboost()
        {
            Engine.OnReset += Reset;
        }

        static void Reset()
        {
            didCompleteRewardedVideo = null;
            didCloseInterstitial = null;
            created = false;
            autoCache = true;
            interstitials.Clear();
            rewardedVideos.Clear();
        }

        /// <summary>
        /// Both arguments are ignored; the real SDK starts its session with them.
        /// </summary>
        public static void CreateWithAppId(string appId, string appSignature)
        {
            if (created)
                return;
            created = true;
            Engine.Out("Ad: Chartboost ready");
        }

        public static void setAutoCacheAds(bool autoCacheAds)
        {
            autoCache = autoCacheAds;
        }

        public static void cacheInterstitial(CBLocation location)
        {
            interstitials.Add(Key(location));
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            rewardedVideos.Add(Key(location));
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return interstitials.Contains(Key(location));
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return rewardedVideos.Contains(Key(location));
        }

        /// <summary>
        /// The close event fires at once, within this call; the real SDK shows the ad and raises it
        /// only after the player closes it.
        /// </summary>
        public static void showInterstitial(CBLocation location)
        {
            string key = Key(location);
            if (!interstitials.Contains(key))
            {
                Debug.Log("Chartboost: no interstitial cached at " + key);
                return;
            }
            Engine.Out("Ad: Chartboost interstitial shown");
            if (!autoCache)
                interstitials.Remove(key);
            Action<CBLocation> handler = didCloseInterstitial;
            if (handler != null)
                handler(location);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            string key = Key(location);
            if (!rewardedVideos.Contains(key))
            {
                Debug.Log("Chartboost: no rewarded video cached at " + key);
                return;
            }
            Engine.Out("Ad: Chartboost rewarded video shown");
            if (!autoCache)
                rewardedVideos.Remove(key);
            Action<CBLocation, int> handler = didCompleteRewardedVideo;
            // The reward is always 1 here, while the real SDK passes the reward it was configured
            // with.
            if (handler != null)
                handler(location, 1);
        }

        public static void showMoreApps(CBLocation location)
        {
            Engine.Out("Ad: Chartboost more apps shown");
        }

        static string Key(CBLocation location)
        {
            return location == null ? "Default" : location.name;
        }
    }
}
