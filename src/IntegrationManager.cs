/*
 * Routes the game's ads, analytics, in-app purchases, local notifications and social sharing
 * through one MonoBehaviour that persists across scene loads. Start reads the inspector has* flags
 * and starts only the services that are enabled. It then subscribes to their load, close and
 * completion events, which keep availability flags current and request replacement ads. The screen
 * methods, such as GamePausePanel or HomeButton, first check the "RemoveAds" PlayerPrefs string,
 * then try the networks in a fixed order and show the first one that qualifies. Reward, purchase
 * and notification results are reported by instantiating PopUpObj under CanvasObj when NeedPopup
 * is set, so both objects must be assigned before those paths run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ChartboostSDK;


public class IntegrationManager : MonoBehaviour
{

    //Unique Instance
    protected static IntegrationManager _instance = null;
    /// <summary>
    /// On first access the getter searches the loaded scenes for an IntegrationManager and caches
    /// it. If none exists it returns null, and it searches again on the next access.
    /// </summary>
    public static IntegrationManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(IntegrationManager)) as IntegrationManager;
            }
            return _instance;
        }
    }

    //Canvas and PopUp For Rewards Handle
    public bool NeedPopup;
    /// <summary>
    /// Parent for every popup this class creates. SetParent with worldPositionStays false keeps the
    /// popup prefab's own layout values relative to this canvas. It must be assigned, directly or
    /// through SetCanvas, whenever NeedPopup is true, or the popup code fails when it reads
    /// CanvasObj.transform.
    /// </summary>
    public GameObject CanvasObj;
    public GameObject PopUpObj;
    /// <summary>
    /// This object survives scene loads, so each new scene can hand its own canvas over here for
    /// later popups.
    /// </summary>
    public void SetCanvas(GameObject _ParentForPopUp)
    {
        CanvasObj = _ParentForPopUp;
    }
    public GameObject GetCanvas()
    {
        return CanvasObj;
    }

    //DONT DESTROY ON LOAD
    public bool hasUnityAds;
    public bool hasGoogleMobileAds;
    public bool hasHeyzappAds;
    public bool hasChartboostAds;
    public bool hasLocalNotification;
    public bool hasAnalytics;
    public bool hasInappPurchases;
    /// <summary>
    /// Static, so it outlives the destruction of duplicates. The first instance to wake sets it and
    /// nothing resets it. Any later copy, for example one placed again when its scene reloads,
    /// destroys itself before Start runs.
    /// </summary>
    static bool ObjCreated = false;
    void Awake()
    {
        if (!ObjCreated)
        {
            // Only the first instance is kept alive across scene loads, which keeps the SDK
            // subscriptions made in Start from being registered twice.
            DontDestroyOnLoad(gameObject);
            ObjCreated = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    //STARTING ALL SINGLETONS
    void Start()
    {
        // Creates the ad-removal flag on first launch. Every ad method compares this string with
        // "true", so ads stay on until something writes "true".
        if (!PlayerPrefs.HasKey("RemoveAds"))
            PlayerPrefs.SetString("RemoveAds", "false");
        if (hasAnalytics)
        {
            StartGoogleAnalytics();
        }
        if (hasGoogleMobileAds)
        {
            // StartAdmob runs before the UM_AdManager subscriptions below. Its ResetActions call
            // therefore cannot clear the interstitial handlers added at the end of Start.
            StartAdmob();
        }
        if (hasUnityAds)
        {
            StartUnityAds();
        }
        if (hasHeyzappAds)
        {
            StartHeyzApp();
        }
        if (hasLocalNotification)
        {
            LoadLaunchNotification();
        }
        if (hasChartboostAds)
        {
            StartChartboost();
            // Subscribed only when Chartboost is enabled. The handler caches the next rewarded
            // video after each completion.
            Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        }
        // These subscriptions are made even when hasGoogleMobileAds is false. In that case
        // isInterstitialsAvailable stays false unless UM_AdManager raises its loaded event.
        UM_AdManager.OnInterstitialClosed += InterstitialsClosed;
        UM_AdManager.OnInterstitialLoaded += InterstitialsLoaded;
    }


    /// <summary>
    /// Holds one set of ad unit IDs for one platform. StartAdmob copies each entry into the
    /// GoogleMobileAdSettings fields that match its PlatformType.
    /// </summary>
    [System.Serializable]
    public class myPlatform
    {
        public enum typeOfPlatform { Google, Windows, IOS };
        public typeOfPlatform PlatformType;
        [HideInInspector]
        public string Name = "Google Mobile Ads";
        [Space(10)]
        [Tooltip("Please enter the Banner ads ID ~AldeVia")]
        public string AdmobBannerID = string.Empty;
        [Space(10)]
        [Tooltip("Please enter the Admob interstitial ads ID ~AldeVia")]
        public string AdmobInterstetialID = string.Empty;
        [Space(10)]
        [Tooltip("Please enter the Admob rewarded video ads ID ~AldeVia")]
        public string AdmobRewardedVideoID = string.Empty;

        public string getBannerID() { return AdmobBannerID; }
        public string getInterstitialID() { return AdmobInterstetialID; }
        public string getRewardedID() { return AdmobRewardedVideoID; }
    }
    /// <summary>
    /// Entries are applied in array order, so a later entry overwrites an earlier one with the same
    /// PlatformType. A platform with no entry keeps whatever GoogleMobileAdSettings already holds.
    /// </summary>
    [Header("\t***Google Ads Settings***")]
    public myPlatform[] Settings;

    // ****************************
    // STARTING GOOGLE MOBILE ADS *
    // ****************************
    int banner;
    public void StartAdmob()
    {
        
        // An empty array skips the copy, but the SDK is still initialised with its existing
        // settings.
        for (int i = 0; i < Settings.Length; i++)
        {
            if (Settings[i].PlatformType == myPlatform.typeOfPlatform.Google)
            {
                GoogleMobileAdSettings.Instance.Android_BannersUnitId = Settings[i].getBannerID();
                GoogleMobileAdSettings.Instance.Android_InterstisialsUnitId = Settings[i].getInterstitialID();
                GoogleMobileAdSettings.Instance.Android_RewardedVideoAdUnitId = Settings[i].getRewardedID();
                // Only the Google entry also passes its rewarded ID straight to the Android
                // controller, which LoadRewardedVideoAd uses to load.
                AndroidAdMobController.Instance.SetRewardedVideoAdUnitID(Settings[i].getRewardedID());
            }
            else if (Settings[i].PlatformType == myPlatform.typeOfPlatform.IOS)
            {
                GoogleMobileAdSettings.Instance.IOS_BannersUnitId = Settings[i].getBannerID();
                GoogleMobileAdSettings.Instance.IOS_InterstisialsUnitId = Settings[i].getInterstitialID();
                GoogleMobileAdSettings.Instance.IOS_RewardedVideoAdUnitId = Settings[i].getRewardedID();
            }
            else if (Settings[i].PlatformType == myPlatform.typeOfPlatform.Windows)
            {
                GoogleMobileAdSettings.Instance.WP8_BannersUnitId = Settings[i].getBannerID();
                GoogleMobileAdSettings.Instance.WP8_InterstisialsUnitId = Settings[i].getInterstitialID();
                GoogleMobileAdSettings.Instance.WP8_RewardedVideoAdUnitId = Settings[i].getRewardedID();
            }
        }
        // Both handlers call LoadRewardedVideoAd, so a rewarded video is requested again after
        // each load event and after each close.
        AndroidAdMobController.Instance.OnRewardedVideoLoaded += RewardedLoaded;
        AndroidAdMobController.Instance.OnRewardedVideoAdClosed += RewardedClosed;

        // Clears the earlier UM_AdManager subscribers before Init. Start adds the interstitial
        // handlers after this method returns, so those handlers survive.
        UM_AdManager.ResetActions();
        UM_AdManager.Init();
        UM_AdManager.StartInterstitialAd();
        UM_AdManager.LoadInterstitialAd();
        // The returned banner id is stored in banner. ShowBanner, HideBanner and DestroyBanner
        // pass it back as their handle.
        banner = UM_AdManager.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
        LoadRewardedVideoAd();
    }

    public void RewardedLoaded()
    {
        LoadRewardedVideoAd();
    }

    public void RewardedClosed()
    {
        LoadRewardedVideoAd();
    }

    /// <summary>
    /// Only showing is blocked by RemoveAds. HideBanner and DestroyBanner still act on a banner
    /// after ads are removed.
    /// </summary>
    public void ShowBanner()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        UM_AdManager.ShowBanner(banner);
    }

    public void HideBanner()
    {
        UM_AdManager.HideBanner(banner);
    }

    public void DestroyBanner()
    {
        UM_AdManager.DestroyBanner(banner);
    }

    /// <summary>
    /// Set by the loaded event and cleared on close. It therefore tells whether a loaded UM
    /// interstitial is waiting, and several screen methods read it to decide whether to try that
    /// network first.
    /// </summary>
    bool isInterstitialsAvailable;
    private void InterstitialsLoaded()
    {
        isInterstitialsAvailable = true;
    }

    void InterstitialsClosed()
    {
        isInterstitialsAvailable = false;
        // Requests the next interstitial as soon as one closes, so the flag can turn true again
        // before the next screen change.
        UM_AdManager.LoadInterstitialAd();
    }
    /// <summary>
    /// Has no readiness check of its own; callers such as SpecialStaticAds reach it without
    /// consulting isInterstitialsAvailable.
    /// </summary>
    public void ShowAdmobInterstetials()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        UM_AdManager.ShowInterstitialAd();
    }

    public void LoadRewardedVideoAd()
    {
        AndroidAdMobController.Instance.LoadRewardedVideo();
    }

    /// <summary>
    /// Unlike the interstitial methods, this one does not check RemoveAds, so rewarded videos stay
    /// available after ads are removed.
    /// </summary>
    public void ShowRewardedVideoAd()
    {

        AndroidAdMobController.Instance.ShowRewardedVideo();
    }

    //Starting Unity Ads
    [Tooltip("Please enter the Unity ID according to your plateform ~AldeVia")]
    public string UnityAds_AndroidID = string.Empty;
    public string UnityAds_iOSID = string.Empty;
    [Header("\t***Unity Ads Settings***")]
    [Space(10)]
    public bool UnityTestAds;
    public string UnityAds_zoneID = string.Empty;

    /// <summary>
    /// Runs the checks in order and initialises only when the ID is set, the platform is supported
    /// and the SDK is not yet initialised. Each of the other cases only logs a message.
    /// </summary>
    public void StartUnityAds()
    {
        string gameId = null;
        // The game ID is taken from UnityAds_AndroidID alone.
        gameId = UnityAds_AndroidID;
        if (string.IsNullOrEmpty(gameId))
        {
            Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
        }
        else if(!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
        }
        else if (Advertisement.isInitialized)
        {
            Debug.Log("Unity Ads is already initialized.");
        }
        else
        {
            Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.", gameId, (UnityTestAds ? "enabled" : "disabled")));
            // In test mode the flag is passed explicitly; otherwise the one-argument overload
            // leaves test mode at the SDK default.
            if(UnityTestAds)
                Advertisement.Initialize(gameId, UnityTestAds);
            else
                Advertisement.Initialize(gameId);
        }
    }
    /// <summary>
    /// Returns true without asking the SDK. Every chain that tests it therefore takes the Unity
    /// branch whenever that branch is reached.
    /// </summary>
    public bool hasUnityAds_SkippableVideo()
    {
            return true;
    }
    public bool hasUnityAds_RewardedVideo()
    {
            return (true);
    }

    public bool hasHeyzapAds_RewardedVideo()
    {
        return (Heyzap.HZIncentivizedAd.IsAvailable());
    }
    public bool hasChartBoostAds_RewardedVideo()
    {
        return (Chartboost.hasRewardedVideo(CBLocation.Default));
    }
    /// <summary>
    /// The default placement is shown only when the SDK reports it ready, so a call made before an
    /// ad loads does nothing.
    /// </summary>
    public void ShowUnity_SkipableVideo()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    /// <summary>
    /// Holds the reward for the rewarded video in flight. It is set before the show call and read
    /// by HandleShowResult when the result arrives, so a second show before the first result
    /// overwrites it.
    /// </summary>
    private int _value;
    private string _reward;
    /// <summary>
    /// For example, ShowUnityAds_RewardedVideo("Cash", 50) stores 50 and "Cash" only if the zone is
    /// ready. Otherwise nothing is stored and nothing is shown.
    /// </summary>
    public void ShowUnityAds_RewardedVideo(string typeOfReward, int valueOfReward)
    {
        if (Advertisement.IsReady(UnityAds_zoneID))
        {
            _value = valueOfReward;
            _reward = typeOfReward;
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(UnityAds_zoneID, options);
        }
    }
    /// <summary>
    /// SpecialRewardedAds uses this version. It fixes the reward at 100 and leaves _reward
    /// unchanged.
    /// </summary>
    public void ShowUnityAds_RewardedVideo()
    {
        if (Advertisement.IsReady(UnityAds_zoneID))
        {
            _value = 100;
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(UnityAds_zoneID, options);
        }
    }

    /// <summary>
    /// Only a Finished result credits _value through Constants.SetTotalCash. Skipped and Failed
    /// only log and, with NeedPopup set, open an explanatory popup.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded credits.");
                // After the ("Cash", 50) call above finishes, 50 is passed here; after the
                // parameterless version, 100 is passed.
                Constants.SetTotalCash(_value);
                if (NeedPopup)
                {
                    GameObject mypop = Instantiate(PopUpObj) as GameObject;
                    mypop.name = "MyPopup";
                    mypop.transform.SetParent(CanvasObj.transform, false);
                    mypop.GetComponent<GenericPopUp>().setPopUp("Get your reward", "You have completed the video, collect your reward of (Unity)", "Collect", "ok");
                }
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                if (NeedPopup)
                {
                    GameObject mypop = Instantiate(PopUpObj) as GameObject;
                    mypop.name = "MyPopup";
                    mypop.transform.SetParent(CanvasObj.transform, false);
                    mypop.GetComponent<GenericPopUp>().setPopUp("Video Skipped", "You have skipped the video, try again (Unity) ", "OK", "ok");
                }
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                if (NeedPopup)
                {
                    GameObject mypop = Instantiate(PopUpObj) as GameObject;
                    mypop.name = "MyPopup";
                    mypop.transform.SetParent(CanvasObj.transform, false);
                    mypop.GetComponent<GenericPopUp>().setPopUp("Video Failed", "Check you internet connection (Unity)", "OK", "ok");
                }
                break;
        }
    }




    // ****************************
    // STARTING HEYZAPP ADS *
    // ****************************
    [Space(10)]
    [Header("\t***Heyzapp Ads Settings***")]
    [TextArea]
    public string HeyzappID = string.Empty;

    /// <summary>
    /// An empty HeyzappID skips both the start and the first fetch.
    /// </summary>
    public void StartHeyzApp()
    {
        if (HeyzappID != string.Empty)
        {
            Heyzap.HeyzapAds.Start(HeyzappID, Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
            // Prefetches one interstitial and one incentivized ad, so the first availability
            // checks elsewhere can succeed.
            HeyzappFetch();
        }
    }

    public void HeyzappFetch()
    {
        Heyzap.HZInterstitialAd.Fetch();
        Heyzap.HZIncentivizedAd.Fetch();
    }

    public void ShowHeyzApp_SkipableVideo_Or_Interstitial()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        // If an ad is available, display it.
        if (Heyzap.HZInterstitialAd.IsAvailable())
            Heyzap.HZInterstitialAd.Show();
        else
        {
            // When nothing is cached, this only requests an ad, so the current call shows nothing
            // but a later one may.
            Heyzap.HZInterstitialAd.Fetch();
        }
    }

    public void ShowHeyzApp_RewardsVideo(string typeOfReward, int valueOfReward)
    {
        if(Heyzap.HZIncentivizedAd.IsAvailable())
        {
            Heyzap.HZIncentivizedAd.AdDisplayListener listener = (adState, adTag) => {
            };
            Heyzap.HZIncentivizedAd.SetDisplayListener(listener);

        }
        else
        {
            print("Show unity Rewarded Video Instead of heyzap");
        }
        // Requests the next incentivized ad whether or not one was available.
        Heyzap.HZIncentivizedAd.Fetch();
    }
    public void ShowHeyzApp_RewardsVideo()
    {
        if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
            // The listener compares adState with the SDK's result strings. Only the complete and
            // incomplete outcomes open popups, and every other state passes silently.
            Heyzap.HZIncentivizedAd.AdDisplayListener listener = (adState, adTag) => {
                if (adState.Equals("incentivized_result_complete"))
                {
                    if (NeedPopup)
                    {
                        GameObject mypop = Instantiate(PopUpObj) as GameObject;
                        mypop.name = "MyPopup";
                        mypop.transform.SetParent(CanvasObj.transform, false);
                        mypop.GetComponent<GenericPopUp>().setPopUp("Get your reward", "You have completed the video, collect your reward of (Heyzap)", "Collect", "ok");
                    }
                }
                if (adState.Equals("incentivized_result_incomplete"))
                {
                    if(NeedPopup)
                    {
                        GameObject mypop = Instantiate(PopUpObj) as GameObject;
                        mypop.name = "MyPopup";
                        mypop.transform.SetParent(CanvasObj.transform, false);
                        mypop.GetComponent<GenericPopUp>().setPopUp("Video incompleted", "Check you internet connection (heyzapp)", "OK", "ok");
                    }
                }
            };
            Heyzap.HZIncentivizedAd.SetDisplayListener(listener);

        }
        else
        {
            
            // Nothing is available, so the user is told. The fetch after this block may make an ad
            // ready for the next attempt.
            if(NeedPopup)
            {
                GameObject mypop = Instantiate(PopUpObj) as GameObject;
                mypop.name = "MyPopup";
                mypop.transform.SetParent(CanvasObj.transform, false);
                mypop.GetComponent<GenericPopUp>().setPopUp("Video Unavailable", "Check you internet connection (heyzapp)", "OK", "ok");
            }
            print("Show unity Rewarded Video Instead of heyzap");
        }
        // Every call ends by requesting a new incentivized ad.
        Heyzap.HZIncentivizedAd.Fetch();
    }

    /// <summary>
    /// Priority is the Heyzap interstitial, then the Chartboost interstitial, then the Unity
    /// skippable video. The called show methods repeat the RemoveAds check themselves.
    /// </summary>
    public void SpecialAdsCalling()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        
        if(Heyzap.HZInterstitialAd.IsAvailable())
        {
            ShowHeyzApp_SkipableVideo_Or_Interstitial();
        }
        else if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            ShowChartBoost_Interstitial();
        }
        else if (hasUnityAds_SkippableVideo())
        {
            ShowUnity_SkipableVideo();
        }
            
    }


    /// <summary>
    /// Uses the same order as SpecialAdsCalling, but falls back to the UM interstitial, which is
    /// shown without checking isInterstitialsAvailable.
    /// </summary>
    public void SpecialStaticAds()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        if (Heyzap.HZInterstitialAd.IsAvailable())
        {
            ShowHeyzApp_SkipableVideo_Or_Interstitial();
        }
        else if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            ShowChartBoost_Interstitial();
        }
        else
        {
            ShowAdmobInterstetials();
        }

    }

    /// <summary>
    /// Has no RemoveAds check, because the user asks for these videos. It tries Heyzap, then
    /// Chartboost, then Unity. The popup branch runs only when hasUnityAds_RewardedVideo returns
    /// false, and it skips the NeedPopup check.
    /// </summary>
    public void SpecialRewardedAds()
    {
        
        if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
            ShowHeyzApp_RewardsVideo();
        }
        else if (Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            ShowChartBoost_RewardedVideo();
        }
        else if (hasUnityAds_RewardedVideo())
        {
            // The zone-based show does nothing when that zone is not ready, so the user may see no
            // ad and no popup.
            ShowUnityAds_RewardedVideo();
        }
        else
        {
            GameObject mypop = Instantiate(PopUpObj) as GameObject;
            mypop.name = "MyPopup";
            mypop.transform.SetParent(CanvasObj.transform, false);
            mypop.GetComponent<GenericPopUp>().setPopUp("Video Not Available", "Please Check your Internet Connection", "OK", "ok");
        }
    }

    /// <summary>
    /// Tries the UM interstitial first, but only if one has loaded. Otherwise it shows Unity's
    /// default placement.
    /// </summary>
    public void EveryLoadingScreen()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        if (isInterstitialsAvailable)
        {
            ShowAdmobInterstetials();
        }
        else if (hasUnityAds_SkippableVideo())
        {
            // Shows Unity's default placement without an IsReady check.
            Advertisement.Show();
        }
        else if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else
        {
            Heyzap.HZInterstitialAd.Show();
        }
        
    }

    /// <summary>
    /// Order is Unity, Heyzap, Chartboost, and last the UM interstitial, which is shown here only
    /// if one has loaded.
    /// </summary>
    public void GamePausePanel()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        if (hasUnityAds_SkippableVideo())
        {
            Advertisement.Show();
        }
        else if(Heyzap.HZInterstitialAd.IsAvailable())
        {
            Heyzap.HZInterstitialAd.Show();
        }
        else if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else if (isInterstitialsAvailable)
        {
            ShowAdmobInterstetials();
        }
    }
    /// <summary>
    /// Same order as GamePausePanel, except that the final fallback shows the UM interstitial
    /// without checking isInterstitialsAvailable.
    /// </summary>
    public void GameFailPanel()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        if (hasUnityAds_SkippableVideo())
        {
            Advertisement.Show();
        }
        else if (Heyzap.HZInterstitialAd.IsAvailable())
        {
            Heyzap.HZInterstitialAd.Show();
        }
        else if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else
        {
            ShowAdmobInterstetials();
        }
    }
    /// <summary>
    /// The chain is the same as in GameFailPanel.
    /// </summary>
    public void GameCompletePanel()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        if (hasUnityAds_SkippableVideo())
        {
            Advertisement.Show();
        }
        else if (Heyzap.HZInterstitialAd.IsAvailable())
        {
            Heyzap.HZInterstitialAd.Show();
        }
        else if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else
        {
            ShowAdmobInterstetials();
        }
    }
    /// <summary>
    /// The chain is the same as in GameFailPanel.
    /// </summary>
    public void MoreGameExitPanel()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        if (hasUnityAds_SkippableVideo())
        {
            Advertisement.Show();
        }
        else if (Heyzap.HZInterstitialAd.IsAvailable())
        {
            Heyzap.HZInterstitialAd.Show();
        }
        else if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else
        {
            ShowAdmobInterstetials();
        }
    }
    /// <summary>
    /// Tries only two networks, Chartboost first and then Unity; Heyzap and the UM interstitial are
    /// not tried.
    /// </summary>
    public void ExitGamePanel()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else if (hasUnityAds_SkippableVideo())
        {
            Advertisement.Show();
        }
    }
    /// <summary>
    /// Prefers a loaded UM interstitial, then Unity, Heyzap and Chartboost. HomeButton uses the
    /// same chain.
    /// </summary>
    public void ReplayButton()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        if (isInterstitialsAvailable)
        {
            ShowAdmobInterstetials();
        }
        else if (hasUnityAds_SkippableVideo())
        {
            Advertisement.Show();
        }
        else if (Heyzap.HZInterstitialAd.IsAvailable())
        {
            Heyzap.HZInterstitialAd.Show();
        }
        else if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
    }
    public void HomeButton()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        if (isInterstitialsAvailable)
        {
            ShowAdmobInterstetials();
        }
        else if (hasUnityAds_SkippableVideo())
        {
            Advertisement.Show();
        }
        else if (Heyzap.HZInterstitialAd.IsAvailable())
        {
            Heyzap.HZInterstitialAd.Show();
        }
        else if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
    }
    /// <summary>
    /// The chain is the same as in ExitGamePanel: Chartboost first, then Unity.
    /// </summary>
    public void SettingsGamePanel()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else if (hasUnityAds_SkippableVideo())
        {
            Advertisement.Show();
        }
    }



    // ****************************
    // STARTING ANALYTICS *
    // ****************************
    [Header("\t***Google Analytics Settings***")]
    [Tooltip("Please enter the Google Analytics Tracking ID ~AldeVia")]
    [Space(10)]
    public string AnalyticsID = string.Empty;
    /// <summary>
    /// Initialises Firebase Analytics, turns collection on and sets the session timing values in a
    /// single call sequence at startup.
    /// </summary>
    public void StartGoogleAnalytics()
    {
        FirebaseAnalytics.Init();
        FirebaseAnalytics.SetEnabled(true);
        FirebaseAnalytics.SetMinimumSessionDuration(10000);
        FirebaseAnalytics.SetSessionTimeoutDuration(1800000);

    }
    /// <summary>
    /// Logs the screen name as an event name with no parameters. The @ is C#'s verbatim-identifier
    /// prefix and does not change the value.
    /// </summary>
    public void UpdateAnalytics(string ScreenName)
    {
        FirebaseAnalytics.LogEvent(@ScreenName, null);
    }



    // ****************************
    // STARTING IN-APP PURCHASES o
    // ****************************
    [Header("\t***In-App Purchases Settings***")]
    [Space(10)]
    private int inapp;

    /// <summary>
    /// Inspector catalogue of purchasable items, grouped into consumable and non-consumable lists.
    /// </summary>
    [System.Serializable]
    public class InAppsManager
    {
        public Consumable[] Consumable;
        public NonConsumable[] NonConsumable;
    }
    [System.Serializable]
    public class Consumable
    {
        public string BundleID;
        public int Cash;
        public int Coins;
    }

    [System.Serializable]
    public class NonConsumable
    {
        public string BundleID;
        /// <summary>
        /// Inside NonConsumable this field's name hides UnityEngine.PlayerPrefs; the outer class
        /// still reaches the Unity type.
        /// </summary>
        public string PlayerPrefs;
    }
    /// <summary>
    /// Reports the billing connection result as a popup only. It retries nothing and changes no
    /// state.
    /// </summary>
    private void OnConnectFinished(UM_BillingConnectionResult result)
    {
        if (result.isSuccess)
        {
            if (NeedPopup)
            {
                GameObject mypop = Instantiate(PopUpObj) as GameObject;
                mypop.name = "MyPopup";
                mypop.transform.SetParent(CanvasObj.transform, false);
                mypop.GetComponent<GenericPopUp>().setPopUp("Billing Initiated Success", "Successful to purchased (inapp)", "OK", "ok");
            }
        }
        else
        {
            if (NeedPopup)
            {
                GameObject mypop = Instantiate(PopUpObj) as GameObject;
                mypop.name = "MyPopup";
                mypop.transform.SetParent(CanvasObj.transform, false);
                mypop.GetComponent<GenericPopUp>().setPopUp("Billing Initiated Failed", "Failed to purchased (inapp)", "OK", "ok");
            }
        }
    }

    //NOTE: THIS EVENT HANDLE NEW PURCHASES AS WELL AS RESTORED, YOU CAN CHECK IT USING result.isRestored PROPERTY
    private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        // Unsubscribes first, so each invocation consumes exactly one subscription. TestPurchase,
        // Purchase_Consumable and the buying path of Purchase_NonConsumable each add one.
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
        if (result.isSuccess)
        {

            if (NeedPopup)
            {
                string message = string.Empty;
                GameObject mypop = Instantiate(PopUpObj) as GameObject;
                mypop.name = "MyPopup";
                // Builds the popup text from the product id. The first chain handles the cp_ ids
                // and the second handles the rest. An id that neither chain matches leaves the
                // message empty.
                if (result.product.id == "cp_1")
                {
                    message = "(Cash)";
                }
                else if (result.product.id == "cp_2")
                {
                    message = "(Cash)";
                }
                else if (result.product.id == "cp_3")
                {
                    message = "(Cash)";
                }

                if (result.product.id == "gp_1")
                {
                    message = "(Gold)";
                }
                else if (result.product.id == "gp_2")
                {
                    message = "(Gold)";
                }
                else if (result.product.id == "gp_3")
                {
                    message = "(Gold)";
                }
                else if (result.product.id == "remove_ads")
                {
                    message = "(Remove Ads)";
                    
                }
                else if (result.product.id == "unlock_all")
                {
                    message = "(Unlock online features)";
                }
                PlayerPrefs.SetString("RemoveAds", "true");
                mypop.transform.SetParent(CanvasObj.transform, false);
                mypop.GetComponent<GenericPopUp>().setPopUp("Purchase success", message, "OK", "ok");
            }
        }
    }

    /// <summary>
    /// Buys through AndroidInAppPurchaseManager directly, while relying on the UM client's
    /// connection state and purchase-finished event.
    /// </summary>
    public void TestPurchase()
    {
        if(UM_InAppPurchaseManager.Client.IsConnected)
        {
            UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
            AndroidInAppPurchaseManager.Instance.Purchase("android.test.Purchased");
        }
        else
        {
            if (NeedPopup)
            {
                GameObject mypop = Instantiate(PopUpObj) as GameObject;
                mypop.name = "MyPopup";
                mypop.transform.SetParent(CanvasObj.transform, false);
                string message = "Inapp manager not initiated (Inapp)";
                mypop.GetComponent<GenericPopUp>().setPopUp("Error", message, "OK", "ok");
            }
        }
    }

    public void Purchase_NonConsumable(string InAppID)
    {
        if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            // Ownership is checked first, so an owned product is reported in a popup instead of
            // being bought again.
            if(UM_InAppPurchaseManager.Client.IsProductPurchased(InAppID))
            {
                if (NeedPopup)
                {
                    GameObject mypop = Instantiate(PopUpObj) as GameObject;
                    mypop.name = "MyPopup";
                    mypop.transform.SetParent(CanvasObj.transform, false);
                    string message = "You have already purchased this product: "+InAppID+" (Inapp)";
                    mypop.GetComponent<GenericPopUp>().setPopUp("Already purchased", message, "OK", "ok");
                }
            }
            else
            {
                UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
                UM_InAppPurchaseManager.Client.Purchase(InAppID);
            }
        }
        else
        {
            if (NeedPopup)
            {
                GameObject mypop = Instantiate(PopUpObj) as GameObject;
                mypop.name = "MyPopup";
                mypop.transform.SetParent(CanvasObj.transform, false);
                string message = "Inapp manager not initiated (Inapp)";
                mypop.GetComponent<GenericPopUp>().setPopUp("Error", message, "OK", "ok");
            }
        }
    }

    /// <summary>
    /// Has no ownership check, so the same product can be bought repeatedly; each call adds one
    /// result subscription.
    /// </summary>
    public void Purchase_Consumable(string InAppID)
    {
        if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
            UM_InAppPurchaseManager.Client.Purchase(InAppID);
        }
        else
        {
            if (NeedPopup)
            {
                GameObject mypop = Instantiate(PopUpObj) as GameObject;
                mypop.name = "MyPopup";
                mypop.transform.SetParent(CanvasObj.transform, false);
                string message = "Inapp manager not initiated (Inapp)";
                mypop.GetComponent<GenericPopUp>().setPopUp("Error", message, "OK", "ok");
            }
        }
    }

    /// <summary>
    /// Looks up ProductID in the Android billing client's inventory and returns that product's
    /// localized price string.
    /// </summary>
    public string getLocalizePrice(string ProductID)
    {
        string price = string.Empty;

        price = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(ProductID).LocalizedPrice;

        return price;
    }


    // ****************************
    // STARTING Local Notifications *
    // ****************************
    [System.Serializable]
    public class NotificationManager
    {
        /// <summary>
        /// Seconds is the delay passed to scheduling. isRewarded, TypeOfReward and ValueRewards are
        /// only reported back in the launch popup.
        /// </summary>
        public enum rType {Cash,Gold,Coins};
        public string Description;
        public int Seconds;
        public bool isRewarded;
        public rType TypeOfReward;
        public int ValueRewards;

        
    }
    [Header("\t***Local Notifications Settings***")]
    [Space(10)]
    [Tooltip("Please create the notification that you want to be in your game.Also it has settings fo rewards after this notification ~AldeVia")]
    public NotificationManager[] notificationmanager;

    /// <summary>
    /// Schedules one notification per entry, with the app name as title and Seconds as the delay.
    /// Each returned id is mapped to the entry's index in PlayerPrefs for OnNotificationIdLoaded.
    /// For example, if entry 2 gets id 7, the key "Notification7" stores 2.
    /// </summary>
    public void LocalNotifications()
    {
        for (int i = 0; i < notificationmanager.Length; i++)
        {
            int id = UM_NotificationController.Instance.ScheduleLocalNotification(Application.productName, notificationmanager[i].Description, notificationmanager[i].Seconds);
            PlayerPrefs.SetInt("Notification" + id, i);
        }
    }

    /// <summary>
    /// Subscribes before requesting the launch notification id, so the callback cannot arrive
    /// before its handler exists.
    /// </summary>
    void LoadLaunchNotification()
    {
        AndroidNotificationManager.Instance.OnNotificationIdLoaded += OnNotificationIdLoaded;
        AndroidNotificationManager.Instance.LocadAppLaunchNotificationId();
    }


    void OnNotificationIdLoaded(int notificationid)
    {
        // Ids never stored here read back as -1. The index range check guards against an array
        // that has shrunk since scheduling, and ids below 1 are treated as no launch notification.
        int i = PlayerPrefs.GetInt("Notification" + notificationid, -1);
        if (NeedPopup && notificationid >= 1 && i >= 0 && i < notificationmanager.Length)
        {
            GameObject mypop = Instantiate(PopUpObj) as GameObject;
            mypop.name = "MyPopup";
            mypop.transform.SetParent(CanvasObj.transform, false);
            string message = "App was laucnhed with notification id: " + notificationid.ToString() + " has reward?: " + notificationmanager[i].isRewarded.ToString() + " type of reward: " + notificationmanager[i].TypeOfReward.ToString() + " has value: " + notificationmanager[i].ValueRewards.ToString() + " (Local Notifications)";
            mypop.GetComponent<GenericPopUp>().setPopUp("Notification ", message, "OK", "ok");
        }
    }



    // ****************************
    // STARTING Share_ Posts *
    // ****************************
    [Header("\t***Social Sharing Settings***")]
    [Space(10)]
    public bool CanShare = true;
    [TextArea]
    public string Description;
    public Texture2D ShareTexture;
    public enum typeOfSharing { Native_Text, Native_ScreenShot, Facebook_Text, Facebook_ScreenShot, Facebook_Texture, WhatsApp, Twitter_text, Twitter_ScreenShot };
    public typeOfSharing ShareType;
    /// <summary>
    /// Dispatches on ShareType. The screenshot variants run as coroutines because they must wait
    /// for the end of the frame. When CanShare is false this does nothing, while the Share_*
    /// methods below skip that check.
    /// </summary>
    public void Share()
    {
        if (CanShare)
        {
            if (ShareType == typeOfSharing.Facebook_Text)
            {
                UM_ShareUtility.FacebookShare(Description);
            }
            else if (ShareType == typeOfSharing.Facebook_ScreenShot)
            {
                StartCoroutine(PostFBScreenshot());
            }
            else if (ShareType == typeOfSharing.Facebook_Texture)
            {
                UM_ShareUtility.FacebookShare(Description, ShareTexture);
            }
            else if (ShareType == typeOfSharing.Native_Text)
            {
                UM_ShareUtility.ShareMedia(Application.productName, Description);
            }
            else if (ShareType == typeOfSharing.Native_ScreenShot)
            {
                StartCoroutine(PostScreenshot());
            }
            else if (ShareType == typeOfSharing.Twitter_text)
            {
                UM_ShareUtility.TwitterShare(Description);
            }
            else if (ShareType == typeOfSharing.Twitter_ScreenShot)
            {
                StartCoroutine(PostTwitterScreenshot());
            }
            else if (ShareType == typeOfSharing.WhatsApp)
            {
                UM_ShareUtility.WhatsappShare(Description, ShareTexture);
            }
        }
    }
    public void Share_Facebook_Text()
    {
        UM_ShareUtility.FacebookShare(Description);
    }
    public void Share_Facebook_ScreenShot()
    {
        StartCoroutine(PostFBScreenshot());
    }
    public void Share_Facebook_Texture()
    {
        UM_ShareUtility.FacebookShare(Description, ShareTexture);
    }
    public void Share_Native_Text()
    {
        UM_ShareUtility.ShareMedia(Application.productName, Description);
    }
    public void Share_Native_ScreenShot()
    {
        StartCoroutine(PostScreenshot());
    }
    public void Share_Twitter_text()
    {
        UM_ShareUtility.TwitterShare(Description);
    }
    public void Share_Twitter_ScreenShot()
    {
        StartCoroutine(PostTwitterScreenshot());
    }
    public void Share_WhatsApp_Texture()
    {
        UM_ShareUtility.WhatsappShare(Description, ShareTexture);
    }


    // TextureShare Base
   
    IEnumerator PostScreenshot()
    {
        // ReadPixels copies from the current render target, so waiting for the end of the frame
        // captures the fully drawn screen.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        // The texture is RGB24 with no mip maps, sized to the screen, so reading from (0,0) fills
        // it exactly.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Apply uploads the read pixels to the texture before it is handed to the share call.
        tex.Apply();

        UM_ShareUtility.ShareMedia(Application.productName, Description, tex);
        // The texture is destroyed as soon as the share call returns, so no screenshot is kept
        // between shares.
        Destroy(tex);

    }
    /// <summary>
    /// Uses the same capture as PostScreenshot, passed to the Twitter share instead.
    /// </summary>
    IEnumerator PostTwitterScreenshot()
    {
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        UM_ShareUtility.TwitterShare(Description, tex);
        Destroy(tex);

    }
    /// <summary>
    /// Uses the same capture as PostScreenshot, passed to the Facebook share instead.
    /// </summary>
    IEnumerator PostFBScreenshot()
    {
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        UM_ShareUtility.FacebookShare(Description, tex);
        Destroy(tex);

    }



    // ****************************
    // STARTING CHARTBOOST ADS *
    // ****************************
    [Space(10)]
    [Header("\t***Chartboost***")]
    [Tooltip("Please Enter App ID & App Signature ~AldeVia")]
    public string AppID = string.Empty;
    public string AppSignature = string.Empty;
    /// <summary>
    /// Passed to setAutoCacheAds when Chartboost starts.
    /// </summary>
    bool autocache = true;
    /// <summary>
    /// Value that shouldDisplayRewardedVideo returns.
    /// </summary>
    bool showRewardedVideo = true;
    /// <summary>
    /// Creates the SDK with the inspector credentials, then caches one interstitial and one
    /// rewarded video at the default location. Each closed interstitial triggers caching of the
    /// next one.
    /// </summary>
    private void StartChartboost()
    {

        Chartboost.CreateWithAppId(AppID, AppSignature);
        Chartboost.setAutoCacheAds(autocache);
        
        Chartboost.cacheInterstitial(CBLocation.Default);
        // Cache a rewarded video.
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        Chartboost.didCloseInterstitial += ClosedChartboostInterstitials;
    }

    /// <summary>
    /// Caches the replacement as soon as one closes, so Chartboost.hasInterstitial can be true
    /// again at the next screen.
    /// </summary>
    void ClosedChartboostInterstitials(CBLocation location)
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
    }
    /// <summary>
    /// These SDK-style callbacks only record their event through AddLog.
    /// </summary>
    void didInitialize(bool status)
    {
        AddLog(string.Format("didInitialize: {0}", status));
    }
    /// <summary>
    /// Only the interstitial is blocked by RemoveAds; both rewarded methods below show regardless.
    /// </summary>
    public void ShowChartBoost_Interstitial()
    {
        if (PlayerPrefs.GetString("RemoveAds").Equals("true"))
            return;
        Chartboost.showInterstitial(CBLocation.Default);
    }
    public void ShowChartBoost_RewardedVideo()
    {
        Chartboost.showRewardedVideo(CBLocation.Default);
    }
    /// <summary>
    /// Fills the shared reward fields that HandleShowResult reads for Unity results.
    /// </summary>
    public void ShowChartBoost_RewardedVideo(string typeOfReward, int valueOfReward)
    {
        _value = valueOfReward;
        _reward = typeOfReward;
        Chartboost.showRewardedVideo(CBLocation.Default);
    }
    public void ShowMoreGames()
    {
        Chartboost.showMoreApps(CBLocation.Default);
    }
    void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        AddLog(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
    }

    void didDismissRewardedVideo(CBLocation location)
    {
        AddLog("didDismissRewardedVideo: " + location);
    }

    void didCloseRewardedVideo(CBLocation location)
    {
        AddLog("didCloseRewardedVideo: " + location);
    }
    void didClickRewardedVideo(CBLocation location)
    {
        AddLog("didClickRewardedVideo: " + location);
    }

    void didCacheRewardedVideo(CBLocation location)
    {
        AddLog("didCacheRewardedVideo: " + location);
    }
    /// <summary>
    /// Logs the request and returns showRewardedVideo unchanged.
    /// </summary>
    bool shouldDisplayRewardedVideo(CBLocation location)
    {
        AddLog("shouldDisplayRewardedVideo @" + location + " : " + showRewardedVideo);
        return showRewardedVideo;
    }

    /// <summary>
    /// Caches the next rewarded video right after a completion, so Chartboost.hasRewardedVideo can
    /// report one again.
    /// </summary>
    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        AddLog(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
    }

    void didDisplayRewardedVideo(CBLocation location)
    {
        AddLog("didDisplayRewardedVideo: " + location);
    }




    /// <summary>
    /// Log of recent SDK callbacks, newest first and capped at 20 entries by AddLog.
    /// </summary>
    List<string> delegateHistory = new List<string>();
    private void AddLog(string text)
    {
        Debug.Log(text);
        // Newest entries go to the front. With 21 entries, RemoveRange(20, 1) drops the oldest one
        // at index 20, so the count returns to 20.
        delegateHistory.Insert(0, text + "\n");
        int itemCount = delegateHistory.Count;
        if (itemCount > 20)
        {
            delegateHistory.RemoveRange(20, itemCount - 20);
        }
    }

    [Tooltip("Is this game has serviice then check it ~AldeVia")]
    [Space(10)]
    [Header("\t***Google Play Services***")]
    public bool hasServices;
    private bool ageGate;
}
