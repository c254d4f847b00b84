// Stand-in for the mobile plugin's AdMob ads: a loaded interstitial shows at once (printed); banners keep their state.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize
{
    BANNER,
    SMART_BANNER,
    IAB_BANNER
}

public static class UM_AdManager
{
    public static event Action OnInterstitialClosed;
    public static event Action OnInterstitialLoaded;

    static bool initialized;
    static bool interstitialLoaded;
    static int nextBannerId = 1;
    static readonly Dictionary<int, bool> banners = new Dictionary<int, bool>();

    static UM_AdManager()
    {
        Engine.OnReset += Reset;
    }

    static void Reset()
    {
        ResetActions();
        initialized = false;
        interstitialLoaded = false;
        nextBannerId = 1;
        banners.Clear();
    }

    public static void ResetActions()
    {
        OnInterstitialClosed = null;
        OnInterstitialLoaded = null;
    }

    public static void Init()
    {
        if (initialized)
            return;
        initialized = true;
        Engine.Out("Ad: AdMob ready");
    }

    public static void StartInterstitialAd()
    {
        LoadInterstitialAd();
    }

    public static void LoadInterstitialAd()
    {
        // Loading succeeds at once and the event fires right away, whereas AdMob fetches the
        // interstitial over the network and reports later.
        interstitialLoaded = true;
        Action handler = OnInterstitialLoaded;
        if (handler != null)
            handler();
    }

    public static void ShowInterstitialAd()
    {
        if (!interstitialLoaded)
        {
            Debug.Log("AdMob: no interstitial loaded");
            return;
        }
        // The close event fires right after the print, while in AdMob it comes only when the
        // player dismisses the ad.
        interstitialLoaded = false;
        Engine.Out("Ad: interstitial shown");
        Action handler = OnInterstitialClosed;
        if (handler != null)
            handler();
    }

    public static int CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        // Anchor and size are ignored, and no banner is created on screen.
        int id = nextBannerId++;
        banners[id] = false;
        return id;
    }

    public static void ShowBanner(int id)
    {
        if (!banners.ContainsKey(id))
            return;
        banners[id] = true;
        Engine.Out("Ad: banner shown");
    }

    public static void HideBanner(int id)
    {
        if (!banners.ContainsKey(id))
            return;
        banners[id] = false;
        Engine.Out("Ad: banner hidden");
    }

    public static void DestroyBanner(int id)
    {
        if (!banners.Remove(id))
            return;
        Engine.Out("Ad: banner removed");
    }

    public static bool IsBannerVisible(int id)
    {
        bool visible;
        return banners.TryGetValue(id, out visible) && visible;
    }
}
