// Stand-in for the mobile plugin's AdMob settings and rewarded video controller.
using System;
using UnityEngine;

public class GoogleMobileAdSettings
{
    static GoogleMobileAdSettings instance;

    static GoogleMobileAdSettings()
    {
        Engine.OnReset += () => instance = null;
    }

    public static GoogleMobileAdSettings Instance
    {
        get
        {
            if (instance == null)
                instance = new GoogleMobileAdSettings();
            return instance;
        }
    }

    public string Android_BannersUnitId = "";
    public string Android_InterstisialsUnitId = "";
    public string Android_RewardedVideoAdUnitId = "";
    public string IOS_BannersUnitId = "";
    public string IOS_InterstisialsUnitId = "";
    public string IOS_RewardedVideoAdUnitId = "";
    public string WP8_BannersUnitId = "";
    public string WP8_InterstisialsUnitId = "";
    public string WP8_RewardedVideoAdUnitId = "";
}

public class AndroidAdMobController
{
    static AndroidAdMobController instance;

    static AndroidAdMobController()
    {
        Engine.OnReset += () => instance = null;
    }

    public static AndroidAdMobController Instance
    {
        get
        {
            if (instance == null)
                instance = new AndroidAdMobController();
            return instance;
        }
    }

    public event Action OnRewardedVideoLoaded;
    public event Action OnRewardedVideoAdClosed;

    public string rewardedVideoAdUnitId = "";
    public bool isRewardedVideoLoaded;

    public void SetRewardedVideoAdUnitID(string id)
    {
        rewardedVideoAdUnitId = id;
    }

    // Raises OnRewardedVideoLoaded only when a video was not loaded yet.
    public void LoadRewardedVideo()
    {
        if (isRewardedVideoLoaded)
            return;
        // The video counts as loaded at once and the event fires right away, whereas AdMob fetches
        // the ad over the network and reports later.
        isRewardedVideoLoaded = true;
        Action handler = OnRewardedVideoLoaded;
        if (handler != null)
            handler();
    }

    public void ShowRewardedVideo()
    {
        if (!isRewardedVideoLoaded)
        {
            Debug.Log("AdMob: no rewarded video loaded");
            return;
        }
        // The close event fires right after the print, with no video shown; in AdMob it comes only
        // when the player dismisses the ad.
        isRewardedVideoLoaded = false;
        Engine.Out("Ad: rewarded video shown");
        Action handler = OnRewardedVideoAdClosed;
        if (handler != null)
            handler();
    }
}
