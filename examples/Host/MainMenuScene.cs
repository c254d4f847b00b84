/*
 * Builds the whole main menu in code and wires every panel, button and label into the fields of
 * the menu's controller components. Build first makes the pop-up, coin effect and free-cash
 * prefabs, then calls Managers for the sound, ad, spin and store managers and the canvas, then
 * hangs everything else under that canvas. A few shared objects are made once and handed to each
 * controller that needs them: the pop-up, canvas, store panel, loading panel with its progress
 * bar, and the menu camera. The price, pack, bonus and target tables are static arrays copied into
 * the components. Order matters: the pop-up must exist before Managers, and LevelStages must run
 * after the store panel exists because it finds that panel by name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The main menu scene, as its scene file would hold it: the kept managers, the canvas with every panel, and
    // the prefabs the menu instantiates. Art and sounds are blank placeholders.
    public static class MainMenuScene
    {
        /// <summary>
        /// One price per vehicle, matched by index to the five names in VehicleShop; the first
        /// vehicle costs 0.
        /// </summary>
        public static readonly int[] VehiclePrices = { 0, 500, 1000, 2000, 3500 };
        /// <summary>
        /// Paired by index with MissilePackSizes, so pack 1 is 5 missiles for 100, pack 2 is 15 for
        /// 250 and pack 3 is 35 for 500; both arrays must keep the same length.
        /// </summary>
        public static readonly int[] MissilePackPrices = { 100, 250, 500 };
        public static readonly int[] MissilePackSizes = { 5, 15, 35 };
        /// <summary>
        /// Seven amounts, one per Day button built in DailyBonusPanel; the loop there makes exactly
        /// seven buttons.
        /// </summary>
        public static readonly int[] DailyAmounts = { 50, 100, 150, 200, 250, 300, 500 };
        /// <summary>
        /// Ten entries, one per level, matching TotalNoOfLevel = 10 in MissionSelection.
        /// </summary>
        public static readonly int[] Targets = { 3, 4, 4, 5, 5, 6, 6, 7, 7, 8 };
        /// <summary>
        /// Indexed 0 to 9 by the levelInfo loop in MissionSelection, so it needs at least ten
        /// entries.
        /// </summary>
        static readonly string[] LevelMessages =
        {
            "Clear the market street of gangsters.", "Stop the gang at the docks.", "Take back the old quarter.",
            "Chase the armed cars out of town.", "Break the blockade on the bridge.", "Hunt the missile trucks.",
            "Storm the warehouse district.", "Clean up the highway.", "Face the gang's enforcers.", "Bring down the boss."
        };

        public static void Build()
        {
            // The pop-up is made first because Managers, the top bar, the menu, the spin panel,
            // the vehicle shop and the missile screen all take this same object.
            GameObject popUp = PopUpPrefab();
            GameObject coins = Make.Prefab("CoinsEffect");
            coins.AddComponent<ParticleSystem>();
            GameObject freeCash = Make.Prefab("FreeCashPanel", true);
            Make.Label("Title", freeCash, "Free Cash");

            // Managers creates the canvas and returns it through the out parameter; every panel
            // below is parented to it.
            Managers(popUp, out GameObject canvas);

            GameObject menuCamera = Make.Obj("MenuCamera");
            menuCamera.tag = "MainCamera";
            menuCamera.AddComponent<Camera>();
            menuCamera.transform.position = new Vector3(0, 2, -8);

            UIHandler ui = canvas.AddComponent<UIHandler>();
            ui.mainMenuPanel = Make.Ui("MainMenuPanel", canvas);
            Make.Label("Title", ui.mainMenuPanel, "ACTION GAME");
            ui.missionSelectionPanel = Make.Ui("MissionSelectionPanel", canvas, false);
            ui.vehicleSelectionPanel = Make.Ui("VehicleSelectionPanel", canvas, false);
            ui.missileScreenUI = Make.Ui("MissileScreen", canvas, false);
            // Of the back buttons, only the exit one is created without the false flag.
            ui.backExitBtn = Make.Btn("BackExitBtn", canvas).gameObject;
            ui.backMissionSelectionBtn = Make.Btn("BackMissionSelectionBtn", canvas, false).gameObject;
            ui.backSpin = Make.Btn("BackSpinBtn", canvas, false).gameObject;
            ui.backVehicleScreenBtn = Make.Btn("BackVehicleScreenBtn", canvas, false).gameObject;
            ui.backMissileScreenBtn = Make.Btn("BackMissileScreenBtn", canvas, false).gameObject;
            // This single back button is shared by UIHandler, the top bar and the store screen.
            ui.backInapp = Make.Btn("BackInappBtn", canvas, false).gameObject;
            ui.backMoreGame = Make.Btn("BackMoreGameBtn", canvas, false).gameObject;

            // One loading panel and one progress bar are reused by the menu, mission selection,
            // missile screen and level stages.
            GameObject loading = Make.Ui("LoadingPanel", canvas, false);
            Make.Label("Text", loading, "Loading...");
            Scrollbar progress = Make.Bar("ProgressBar", loading);

            GameObject store = Make.Ui("StorePanel", canvas, false);
            GameObject moreGames = Make.Ui("MoreGamesPanel", canvas, false);
            GameObject dailyBonus = DailyBonusPanel(canvas, coins);

            TopBarUI topBar = Make.Ui("TopBar", canvas).AddComponent<TopBarUI>();
            topBar.storeUI = store;
            topBar.backBtn = ui.backInapp;
            topBar.cam = menuCamera;
            topBar.totalCash_txt = Make.Label("TotalCash", topBar.gameObject).gameObject;
            topBar.popUp = popUp;
            topBar.MoreGamesPanel = moreGames;
            topBar.dailybonus = dailyBonus;

            InAppScreenUI inApp = store.AddComponent<InAppScreenUI>();
            inApp.backBtn = ui.backInapp;
            inApp.cam = menuCamera;
            // Three price labels, one per store item.
            inApp.pricetxt = new[] { Make.Label("Price1", store, "cp_1"), Make.Label("Price2", store, "cp_2"), Make.Label("Price3", store, "cp_3") };

            MainMenuUiController menu = canvas.AddComponent<MainMenuUiController>();
            menu.ExitUI = Make.Ui("ExitPanel", canvas, false);
            menu.ExitUI.AddComponent<QuitUIController>();
            Make.Label("Question", menu.ExitUI, "Do you want to quit?");
            menu.SettingsUI = SettingsPanel(canvas);
            menu.StoreUI = store;
            menu.popUp = popUp;
            menu.SpinUI = SpinPanel(canvas, popUp, ui.backSpin);
            menu.freeCashUI = freeCash;
            menu.moreGames = moreGames;
            menu.exitBtn = ui.backExitBtn;
            menu.backBtn = ui.backMissionSelectionBtn;
            menu.loadingUI = loading;
            menu.progressSlider = progress;

            // Both helpers fill panels already stored on UIHandler, so they must run after those
            // panels exist.
            MissionSelection(ui.missionSelectionPanel, loading, progress);
            VehicleShop(ui.vehicleSelectionPanel, canvas, popUp);

            MissileScreenUI missiles = ui.missileScreenUI.AddComponent<MissileScreenUI>();
            missiles.loadingUI = loading;
            missiles.popUp = popUp;
            missiles.parent = canvas;
            // The static tables are cloned so each component gets its own array; changing the
            // component's copy leaves the shared tables as they are.
            missiles.missilePackList = (int[])MissilePackPrices.Clone();
            missiles.missilePackSize = (int[])MissilePackSizes.Clone();
            missiles.progressSlider = progress;
            // Builds one label per pack from the paired tables, for example "15 missiles for 250"
            // for index 1.
            for (int i = 0; i < MissilePackPrices.Length; i++)
                Make.Label("Pack" + (i + 1), ui.missileScreenUI, MissilePackSizes[i] + " missiles for " + MissilePackPrices[i]);

            CheckDailyBonuns check = Make.Obj("DailyBonusChecker").AddComponent<CheckDailyBonuns>();
            check.DailyBonus = dailyBonus;

            // The ReadData object sits under the canvas, but its three buttons are created inside
            // the MoreGamesPanel.
            ReadData games = Make.Ui("MoreGamesList", canvas).AddComponent<ReadData>();
            games.StoreName = ReadData.Store.Gamebook;
            games.URL = "Data/MoreGames/games.xml";
            games.MoreGamesPanel = new Button[3];
            for (int i = 0; i < 3; i++)
                games.MoreGamesPanel[i] = Make.Btn("Game" + (i + 1), moreGames);
            LevelStages(canvas, loading);
        }

        /// <summary>
        /// Builds the hidden level-stages panel with five stage buttons and a five-page scroller.
        /// Each stagesArray slot holds the "Lock" image child of a stage button, not the button
        /// itself. Page i starts at x = 300 * i - 300, giving -300, 0, 300, 600 and 900, and
        /// MoveLeft lists these same five positions.
        /// </summary>
        static void LevelStages(GameObject canvas, GameObject loading)
        {
            GameObject panel = Make.Ui("LevelStagesPanel", canvas, false);
            LevelUIController stages = panel.AddComponent<LevelUIController>();
            stages.loadingPanel = loading;
            stages.StoreUI = Find(canvas, "StorePanel");
            stages.stagesArray = new GameObject[5];
            for (int i = 0; i < 5; i++)
                stages.stagesArray[i] = Make.Img("Lock", Make.Btn("Stage" + (i + 1), panel).gameObject).gameObject;

            LevelScroller scroller = Make.Ui("LevelPages", panel).AddComponent<LevelScroller>();
            scroller.ContentList = new RectTransform[5];
            for (int i = 0; i < 5; i++)
            {
                scroller.ContentList[i] = (RectTransform)Make.Ui("Page" + (i + 1), scroller.gameObject).transform;
                scroller.ContentList[i].localPosition = new Vector3(300 * i - 300, 0, 0);
            }
            scroller.MoveLeft = new[] { new Vector3(-300, 0, 0), new Vector3(0, 0, 0), new Vector3(300, 0, 0), new Vector3(600, 0, 0), new Vector3(900, 0, 0) };
            scroller.MoveOut = new Vector3(-900, 0, 0);
            // Scale1 and scale3 shrink side pages to 0.8 while scale2 keeps the middle page at
            // full size.
            scroller.Scale1 = new Vector3(0.8f, 0.8f, 1);
            scroller.scale2 = Vector3.one;
            scroller.scale3 = new Vector3(0.8f, 0.8f, 1);
        }

        /// <summary>
        /// Transform.Find with a plain name searches only direct children, so the panel must be a
        /// direct child of parent; if nothing matches, Find returns null and reading gameObject
        /// throws.
        /// </summary>
        static GameObject Find(GameObject parent, string name)
        {
            return parent.transform.Find(name).gameObject;
        }

        /// <summary>
        /// Also public, so other scenes can build the same pop-up prefab. The audio source is given
        /// no clip here; the popup click and open clips are held on GenericPopUp instead.
        /// </summary>
        public static GameObject PopUpPrefab()
        {
            GameObject popUp = Make.Prefab("PopUp", true);
            Make.Source(popUp, null);
            GenericPopUp generic = popUp.AddComponent<GenericPopUp>();
            generic.title = Make.Label("Title", popUp);
            generic.msg = Make.Label("Message", popUp);
            generic.buttonText = Make.Label("ButtonText", popUp);
            generic.clicked = Make.Clip("popup_click");
            generic.popupSound = Make.Clip("popup_open");
            return popUp;
        }

        // The objects every scene may bring; their own guards keep the first of each.
        public static void Managers(GameObject popUp, out GameObject canvas)
        {
            // Each looping music track gets its own child object and audio source under the sound
            // controller, so menu and in-game music can play and stop separately.
            GameObject sound = Make.Obj("SoundController");
            SoundController sc = sound.AddComponent<SoundController>();
            sc.buttonClickClip = Make.Clip("button_click");
            sc.mainMenuBg = Make.Clip("menu_music");
            sc.ingameBg = Make.Clip("ingame_music");
            sc.coinClip = Make.Clip("coin");
            sc.winningSound = Make.Clip("win");
            sc.LossingSound = Make.Clip("lose");
            sc.cashCollect = Make.Clip("cash_collect");
            sc.audioMainMenu = Make.Source(Make.Obj("MenuMusic", sound), sc.mainMenuBg);
            sc.audioMainMenu.loop = true;
            sc.audioIngame = Make.Source(Make.Obj("IngameMusic", sound), sc.ingameBg);
            sc.audioIngame.loop = true;
            sc.audioOthers = Make.Source(Make.Obj("Others", sound), Make.Clip("score_counter"));
            sc.signal = new[] { Make.Clip("signal") };
            sc.voiceList = new[] { Make.Clip("voice_1"), Make.Clip("voice_2") };
            // Fading is added switched off.
            sound.AddComponent<Fading>().enabled = false;

            canvas = Make.Ui("Canvas");

            GameObject ads = Make.Obj("IntegrationManager");
            ads.tag = "Admob";
            IntegrationManager im = ads.AddComponent<IntegrationManager>();
            im.NeedPopup = true;
            im.CanvasObj = canvas;
            im.PopUpObj = popUp;
            // The chained assignment sets all four ad-network flags to true.
            im.hasUnityAds = im.hasGoogleMobileAds = im.hasHeyzappAds = im.hasChartboostAds = true;
            im.hasLocalNotification = im.hasAnalytics = im.hasInappPurchases = true;
            im.Settings = new[]
            {
                new IntegrationManager.myPlatform { PlatformType = IntegrationManager.myPlatform.typeOfPlatform.Google,
                    AdmobBannerID = "banner-placeholder", AdmobInterstetialID = "interstitial-placeholder", AdmobRewardedVideoID = "rewarded-placeholder" }
            };
            im.UnityAds_AndroidID = "unity-game-placeholder";
            im.UnityAds_zoneID = "rewardedVideo";
            im.HeyzappID = "heyzap-placeholder";
            im.AnalyticsID = "analytics-placeholder";
            im.AppID = "chartboost-app-placeholder";
            im.AppSignature = "chartboost-signature-placeholder";
            // 86400 seconds is 24 hours; the second notification also carries a cash reward of
            // 100.
            im.notificationmanager = new[]
            {
                new IntegrationManager.NotificationManager { Description = "Come back and fight!", Seconds = 86400 },
                new IntegrationManager.NotificationManager { Description = "Your daily bonus is waiting.", Seconds = 86400, isRewarded = true,
                    TypeOfReward = IntegrationManager.NotificationManager.rType.Cash, ValueRewards = 100 }
            };
            im.Description = "Playing the action game!";
            im.ShareTexture = Make.Tex("share");

            Make.Obj("DailySpinManager").AddComponent<DailySpinManager>();
            Make.Obj("StoreManager").AddComponent<StoreManager>();
        }

        /// <summary>
        /// Hidden settings panel; index 0 of onOffSprite is the "on" sprite and index 1 the "off"
        /// sprite.
        /// </summary>
        static GameObject SettingsPanel(GameObject canvas)
        {
            GameObject panel = Make.Ui("SettingsPanel", canvas, false);
            OptionsUIController options = panel.AddComponent<OptionsUIController>();
            options.onOffSprite = new[] { Make.Sprite("on"), Make.Sprite("off") };
            options.Music = Make.Img("MusicToggle", panel);
            options.Sound = Make.Img("SoundToggle", panel);
            options.carControl_lbl = Make.Label("CarControl", panel);
            return panel;
        }

        /// <summary>
        /// Builds the hidden spin panel around a wheel of eight bonus items. The eight percents add
        /// up to 15+5+15+15+5+5+10+30 = 100, and item i sits at i * 45 degrees, so item 1 is at 0
        /// and item 8 at 315, spreading the eight slots over 360 degrees. IDs run 1 to 8.
        /// </summary>
        static GameObject SpinPanel(GameObject canvas, GameObject popUp, GameObject backSpin)
        {
            GameObject panel = Make.Ui("SpinPanel", canvas, false);
            DailyBonusController wheel = Make.Ui("Wheel", panel).AddComponent<DailyBonusController>();
            // The controller's wheel field points at its own transform.
            wheel.wheel = wheel.transform;
            float[] percents = { 15, 5, 15, 15, 5, 5, 10, 30 };
            wheel.bonusItems = new BonusItem[8];
            for (int i = 0; i < 8; i++)
                wheel.bonusItems[i] = new BonusItem { ID = i + 1, ProbabilityPercent = percents[i], Angle = i * 45f };

            DailySpinUIController spin = panel.AddComponent<DailySpinUIController>();
            spin.refBonus = wheel;
            spin.playBtn = Make.Btn("PlayBtn", panel);
            spin.buyspinBtn = Make.Btn("BuySpinBtn", panel);
            spin.rewardPanel = Make.Ui("RewardPanel", panel, false);
            spin.rewardText = Make.Label("RewardTitle", spin.rewardPanel, "Congratulations");
            spin.rewardText2 = Make.Label("RewardText", spin.rewardPanel);
            spin.ClaimPanel = Make.Ui("ClaimPanel", panel, false);
            Make.Label("Text", spin.ClaimPanel, "Reward claimed");
            // FreeSpinPanel and TimerPanel are created without the false flag, unlike the reward,
            // claim and buy panels.
            spin.FreeSpinPanel = Make.Ui("FreeSpinPanel", panel);
            Make.Label("Text", spin.FreeSpinPanel, "Free spin!");
            spin.RemaingingSpins = Make.Label("RemainingSpins", panel);
            spin.BuyPanel = Make.Ui("BuyPanel", panel, false);
            Make.Label("Text", spin.BuyPanel, "Spin for 100 cash");
            spin.TimerPanel = Make.Ui("TimerPanel", panel);
            spin.HR = Make.Label("Hours", spin.TimerPanel);
            spin.Min = Make.Label("Minutes", spin.TimerPanel);
            spin.Sec = Make.Label("Seconds", spin.TimerPanel);
            spin.backSpin = backSpin;
            spin.popUp = popUp;
            spin.popUpParent = canvas;
            return panel;
        }

        /// <summary>
        /// Builds the hidden daily-bonus panel. RewardAmount is a new list copied from
        /// DailyAmounts, and its seven entries line up by index with the seven Day buttons in
        /// RewardImages. Each button gets a "Claimed" image created with the false flag and an
        /// "Amount" label.
        /// </summary>
        static GameObject DailyBonusPanel(GameObject canvas, GameObject coins)
        {
            GameObject panel = Make.Ui("DailyBonusPanel", canvas, false);
            DailyBonusUiController bonus = panel.AddComponent<DailyBonusUiController>();
            bonus.RewardImages = new System.Collections.Generic.List<Button>();
            bonus.RewardAmount = new System.Collections.Generic.List<int>(DailyAmounts);
            for (int i = 0; i < 7; i++)
            {
                Button day = Make.Btn("Day" + (i + 1), panel);
                Make.Img("Claimed", day.gameObject, false);
                Make.Label("Amount", day.gameObject);
                bonus.RewardImages.Add(day);
            }
            bonus.CoinsEffect = coins;
            bonus.CoinSound = Make.Clip("coins");
            return panel;
        }

        /// <summary>
        /// Fills the mission-selection panel for two missions and ten levels. Each mission has an
        /// image and a lock image created with the false flag. The ten LevelInfo entries are named
        /// "Level 1" to "Level 10" and take their text from LevelMessages by the same index.
        /// </summary>
        static void MissionSelection(GameObject panel, GameObject loading, Scrollbar progress)
        {
            MissionSelectionUIController ms = panel.AddComponent<MissionSelectionUIController>();
            ms.loadingUI = loading;
            ms.missionhover_color = new[] { Color.white, Color.green };
            ms.mission_Img = new[] { Make.Img("Mission1", panel).gameObject, Make.Img("Mission2", panel).gameObject };
            ms.missionLock_Img = new[] { Make.Img("Mission1Lock", panel, false).gameObject, Make.Img("Mission2Lock", panel, false).gameObject };
            ms.clickClip = Make.Clip("click");
            ms.totalLevel_txt = Make.Label("LevelNumber", panel);
            ms.Msg = Make.Label("LevelText", panel);
            ms.TotalNoOfLevel = 10;
            ms.totalMissions = 2;
            ms.NoOfTargetToKill = (int[])Targets.Clone();
            ms.progressSlider = progress;
            ms.nextBtn = Make.Btn("ContinueBtn", panel).gameObject;
            ms.lockBtn = Make.Btn("LockBtn", panel, false).gameObject;
            ms.levelInfo = new LevelInfo[10];
            for (int i = 0; i < 10; i++)
                ms.levelInfo[i] = new LevelInfo { Name = "Level " + (i + 1), Msg = LevelMessages[i] };
        }

        /// <summary>
        /// Fills the vehicle shop with five vehicles under a new Showroom object, each paired by
        /// index with a stats label and a price from VehiclePrices. Stats grow with the index:
        /// speed is 60 + 10 * i and armor 40 + 15 * i, so the Pickup shows speed 60, armor 40 and
        /// the Armored speed 100, armor 100.
        /// </summary>
        static void VehicleShop(GameObject panel, GameObject canvas, GameObject popUp)
        {
            VehicleSelection vs = panel.AddComponent<VehicleSelection>();
            string[] names = { "Pickup", "Muscle", "Jeep", "Truck", "Armored" };
            GameObject showroom = Make.Obj("Showroom");
            vs.vehicleList = new GameObject[5];
            vs.vehicleStatsList = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                // Only index 0 passes true as the last argument, for both the vehicle object and
                // its stats label.
                vs.vehicleList[i] = Make.Obj(names[i], showroom, i == 0);
                vs.vehicleStatsList[i] = Make.Label(names[i] + "Stats", panel,
                    names[i] + ": speed " + (60 + i * 10) + ", armor " + (40 + i * 15), i == 0).gameObject;
            }
            vs.vehiclePrice_val = (int[])VehiclePrices.Clone();
            vs.parent = canvas;
            vs.BuyBtn = Make.Btn("BuyBtn", panel).gameObject;
            vs.price_txt = Make.Label("Price", panel).gameObject;
            vs.raceBtn = Make.Btn("RaceBtn", panel).gameObject;
            vs.lockImg = Make.Img("Lock", panel).gameObject;
            vs.popUp = popUp;
            vs.totalcoin_txt = Make.Label("VehicleCash", panel);
        }
    }
}
