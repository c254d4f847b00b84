/*
 * Drives the economy of MainMenuScene: daily bonus, daily spin, shops, mission selection, store
 * and the SDK calls. Tests check cash, missiles, spins and flags kept in PlayerPrefs, along with
 * the labels that show them. Some tests seed PlayerPrefs before StartGame to act as an earlier
 * run. Popups are answered by Confirm, which presses the popup's action and then waits a frame for
 * it to close. Ad, purchase and share calls show only as printed lines and logged events, so the
 * tests look for those.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Main menu economy: daily bonus, daily spin, shops, mission selection, store and the SDKs, through MainMenuScene.
    public class EconomyTests : GameTest
    {
        static GenericPopUp PopUp()
        {
            // Returns the open GenericPopUp, or null when there is none, which one test uses to
            // check that no popup appeared.
            return UnityEngine.Object.FindObjectOfType<GenericPopUp>();
        }

        // A popup button press, then the frame in which the popup closes.
        void Confirm()
        {
            Run("tap GenericPopUp.PopUpAction");
            Run("wait 0.02");
        }

        [Fact]
        public void FirstRunBonusClaimsDayOne()
        {
            // On a first run the bonus panel opens within 1.1 s with only Day1 pressable, and
            // Day7's second child reads X500.
            StartGame();
            Run("wait 1.1");
            Assert.True(Find("DailyBonusPanel").activeSelf);
            Button[] days = Enumerable.Range(1, 7).Select(i => Find("Day" + i).GetComponent<Button>()).ToArray();
            Assert.Equal("X500", days[6].transform.GetChild(1).GetComponent<Text>().text);
            Assert.Equal(new[] { true, false, false, false, false, false, false }, days.Select(d => d.interactable));

            // Collecting day 1 adds 50 cash and updates the label. It also shows the tick in the
            // day's first child, locks the day and plays the coins clip.
            Run("tap DailyBonusUiController.RewardCollected_Day1");
            Assert.Equal(50, Constants.GetTotalCash());
            Assert.Equal("50", Label("TotalCash"));
            Assert.True(days[0].transform.GetChild(0).gameObject.activeSelf);
            Assert.False(days[0].interactable);
            Assert.Contains(Find("Others").GetComponent<AudioSource>().played, c => c.name == "coins");
        }

        [Fact]
        public void LaterRunOpensBonusOnlyAfter24HoursAndWrapsAfterDaySeven()
        {
            // A last login 20 hours ago is under a day, so the panel stays shut.
            PlayerPrefs.SetInt("HasLogin", 0);
            PlayerPrefs.SetString("LoginDayTime", DateTime.Now.AddHours(-20).ToString());
            StartGame();
            Run("wait 1.1");
            Assert.False(Find("DailyBonusPanel").activeSelf);

            Clean();
            // At 25 hours with six gifts collected, Day7 is open. Collecting it pays 500 and sets
            // the counter back to 0, so the next claim is day 1 again.
            PlayerPrefs.SetInt("HasLogin", 0);
            PlayerPrefs.SetInt("CurrentGiftCollected", 6);
            PlayerPrefs.SetString("LoginDayTime", DateTime.Now.AddHours(-25).ToString());
            StartGame();
            Run("wait 1.1");
            Assert.True(Find("DailyBonusPanel").activeSelf);
            Assert.True(Find("Day7").GetComponent<Button>().interactable);
            Run("tap DailyBonusUiController.RewardCollected_Day7");
            Assert.Equal(0, PlayerPrefs.GetInt("CurrentGiftCollected"));
            Assert.Equal(500, Constants.GetTotalCash());
        }

        [Fact]
        public void FreeSpinGrantsThePickedRewardThenCountsDown()
        {
            StartGame();
            // A fresh run shows a spin ready: the timer at 00:00:00 and one spin remaining.
            Run("tap MainMenuUiController.SpinPressed");
            Run("wait 1");
            Assert.True(Find("FreeSpinPanel").activeSelf);
            Assert.Equal(new[] { "00", ":00", ":00", "Remaining Spins  1" },
                new[] { Label("Hours"), Label("Minutes"), Label("Seconds"), Label("RemainingSpins") });

            Run("tap DailySpinUIController.ButtonPressed Play");
            Run("wait 3.5");
            Assert.True(Find("RewardPanel").activeSelf);
            // The wheel has 8 slots of 45° each, and the slot is the resting angle divided by 45,
            // rounded, plus 1. For example, a resting z of 135° gives 3 + 1 = 4, "1 Missiles":
            // missiles go from the starting 3 to 4 and cash stays 0.
            int id = Mathf.RoundToInt(Find("Wheel").transform.localEulerAngles.z / 45f) + 1;
            string[] texts = { "You have got 2 Missiles", "you have got 1 free Spin", "you have got 200 Cash", "You have got 1 Missiles",
                "you have got 300 Cash", "You have got 1 free spin", "You have got 3 Missile", "you have got 100 Cash" };
            Assert.Equal(texts[id - 1], Label("RewardText"));
            int[] cash = { 0, 0, 200, 0, 300, 0, 0, 100 }, missiles = { 2, 0, 0, 1, 0, 0, 3, 0 };
            Assert.Equal(cash[id - 1], Constants.GetTotalCash());
            Assert.Equal(3 + missiles[id - 1], Constants.GetTotalMissile());
            // The first run's stored spin is used up.
            Assert.Equal(id == 2 || id == 6 ? 1 : 0, PlayerPrefs.GetInt("TotalSpins"));

            // OK shows the claim panel. 0.1 s later the buy panel has replaced the free-spin panel
            // and the countdown reads 23 hours.
            Run("tap DailySpinUIController.rewardOK");
            Assert.True(Find("ClaimPanel").activeSelf);
            Run("wait 0.1");
            Assert.True(Find("BuyPanel").activeSelf);
            Assert.False(Find("FreeSpinPanel").activeSelf);
            Assert.Equal("23", Label("Hours"));

            // With no free or stored spin left, Play stays off after a spin.
            Run("tap DailySpinUIController.ButtonPressed Play");
            Run("wait 3.5");
            Assert.Equal(PlayerPrefs.GetInt("TotalSpins") > 0, Find("PlayBtn").GetComponent<Button>().interactable);
            Run("tap DailySpinUIController.rewardOK");

            // A day later, with the game still open, the free spin is back.
            PlayerPrefs.SetString("LastSpin", DateTime.Now.AddHours(-24).ToBinary().ToString());
            // The menu is still open, so the running countdown picks up the changed LastSpin
            // within a frame and Hours reads 00.
            Run("wait 0.04");
            Assert.True(Find("FreeSpinPanel").activeSelf);
            Assert.Equal("00", Label("Hours"));

            // A spin bought with cash leaves LastSpin unchanged, so paying does not restart the
            // free-spin clock.
            string lastSpin = PlayerPrefs.GetString("LastSpin");
            PlayerPrefs.SetInt("TotalCash", 100);
            Run("tap DailySpinUIController.PurchaseSpingByPlay");
            Confirm();
            Run("wait 3.5");
            Run("tap DailySpinUIController.rewardOK");
            Assert.Equal(lastSpin, PlayerPrefs.GetString("LastSpin"));
        }

        [Fact]
        public void PaidSpinCostsHundredCashOrOffersTheVideo()
        {
            StartGame();
            Run("tap MainMenuUiController.SpinPressed");
            Run("wait 1");
            // With no cash, buying a spin offers a video instead, and confirming it grants 100.
            Run("tap DailySpinUIController.ButtonPressed buySpin");
            Assert.Equal("Watch Video", PopUp().buttonText.text);
            Confirm();
            Assert.Equal(100, Constants.GetTotalCash());

            // With 100 cash the same press pays the 100 and spins at once, showing the reward
            // within 3.5 s.
            Run("tap DailySpinUIController.ButtonPressed buySpin");
            Assert.Equal(0, Constants.GetTotalCash());
            Assert.Equal("0", Label("TotalCash"));
            Run("wait 3.5");
            Assert.True(Find("RewardPanel").activeSelf);
        }

        [Fact]
        public void VehicleShopCyclesAndBuys()
        {
            PlayerPrefs.SetInt("TotalCash", 600);
            StartGame();
            Run("tap VehicleSelectionPanel.SetActive true");
            Run("wait 0.02");
            Assert.True(Find("RaceBtn").activeSelf);
            // Left from the starting vehicle shows the Armored at index 4 for 3500, with its
            // stats, lock and buy button. Buying it with 600 fails with NOT ENOUGH CASH, and
            // confirming goes to the store.
            Run("tap VehicleSelection.LeftArrowPressed");
            Assert.True(Find("Armored").activeSelf);
            Assert.False(Find("Pickup").activeSelf);
            Assert.Equal("3500", Label("Price"));
            Assert.True(Find("ArmoredStats").activeSelf);
            Assert.Equal(4, Singleton<GameController>.Instance.SelectedVehicle);
            Assert.True(Find("BuyBtn").activeSelf && Find("Lock").activeSelf);
            Run("tap VehicleSelection.VehiclePurchasedPressed");
            Assert.Equal("NOT ENOUGH CASH", PopUp().title.text);
            Confirm();
            Assert.True(Find("StorePanel").activeSelf);

            // Two steps right reach the Muscle. Confirming its purchase leaves 100 of 600, so it
            // cost 500, and both cash labels show 100.
            Run("tap VehicleSelection.RightArrowPressed");
            Run("tap VehicleSelection.RightArrowPressed");
            Assert.True(Find("Muscle").activeSelf);
            Run("tap VehicleSelection.VehiclePurchasedPressed");
            Assert.Equal("CONFIRMATION", PopUp().title.text);
            Confirm();
            Assert.Equal(100, Constants.GetTotalCash());
            Assert.Equal(0, PlayerPrefs.GetInt("VehicleBuy_1"));
            Assert.True(Find("RaceBtn").activeSelf);
            Assert.Equal("100", Label("TotalCash"));
            Assert.Equal("100", Label("VehicleCash"));

            // Play moves on to the missile screen within a second.
            Run("tap VehicleSelection.PlayBtnPressed");
            Run("wait 1");
            Assert.True(Find("MissileScreen").activeSelf);
            // Without a sound controller, Back still changes the screen.
            Run("tap VehicleSelectionPanel.SetActive true");
            Singleton<GameController>.Instance.soundController = null;
            Run("tap VehicleSelection.BackBtnPressed");
            Run("wait 1");
            Assert.True(Find("MissionSelectionPanel").activeSelf);
            Assert.False(Find("VehicleSelectionPanel").activeSelf);
        }

        [Fact]
        public void MissilePackBuysMissilesAndPlayLoadsTheGame()
        {
            PlayerPrefs.SetInt("TotalCash", 300);
            StartGame();
            Run("tap MissileScreen.SetActive true");
            // With 300 cash, pack 3 is too dear, while pack 2 costs 250 for 15 missiles, leaving
            // 50 cash and 3 + 15 = 18 missiles.
            Run("tap MissileScreenUI.MissilePack3");
            Assert.Equal("NOT ENOUGH CASH", PopUp().title.text);
            Confirm();
            Run("tap MissileScreenUI.MissilePack2");
            Confirm();
            Assert.Equal(50, Constants.GetTotalCash());
            Assert.Equal(3 + 15, Constants.GetTotalMissile());
            Assert.Equal("50", Label("TotalCash"));

            Run("tap MissileScreenUI.BackBtn");
            Run("wait 1");
            Assert.True(Find("VehicleSelectionPanel").activeSelf);
            Run("tap MissileScreen.SetActive true");
            // Play shows the loading panel with its bar partly filled (between 0.2 and 0.9 at 0.1
            // s), and the game scene is active 0.2 s later.
            Run("tap MissileScreenUI.PlayBtn");
            Run("wait 0.1");
            Assert.True(Find("LoadingPanel").activeSelf);
            Assert.InRange(Find("ProgressBar").GetComponent<Scrollbar>().size, 0.2f, 0.9f);
            Run("wait 0.2");
            Assert.Equal("GamePlayScene", Engine.ActiveSceneName);
        }

        [Fact]
        public void MissionSelectionOpensOnUnlockedLevelAndWraps()
        {
            // Setting "1_" to 3 makes the selection open on level 3 of 10.
            PlayerPrefs.SetInt("1_", 3);
            StartGame();
            Run("tap MainMenuUiController.Play");
            Run("wait 1");
            Assert.Equal("3/10", Label("LevelNumber"));
            Assert.Equal("Take back the old quarter.\n Targets: 4", Label("LevelText"));
            // Level 4 is locked: the lock shows and continue hides.
            Run("tap MissionSelectionUIController.RightArrowPressed");
            Assert.True(Find("LockBtn").activeSelf);
            Assert.False(Find("ContinueBtn").activeSelf);
            // Seven more steps from 4 pass 10 and wrap to 1; one step left from 1 wraps back to
            // 10, which also becomes the selected level.
            for (int i = 0; i < 7; i++)
                Run("tap MissionSelectionUIController.RightArrowPressed");
            Assert.Equal("1/10", Label("LevelNumber"));
            Run("tap MissionSelectionUIController.LeftArrowPressed");
            Assert.Equal("10/10", Label("LevelNumber"));
            Assert.Equal(10, Singleton<GameController>.Instance.SelectedLevel);

            // Clicking mission 2 selects it and colours it green, while mission 1 stays white.
            Run("tap MissionSelectionUIController.MissionClicked 2");
            Assert.Equal(2, Singleton<GameController>.Instance.SelectedMission);
            Assert.Equal(Color.green, Find("Mission2").GetComponent<Image>().color);
            Assert.Equal(Color.white, Find("Mission1").GetComponent<Image>().color);

            Run("tap MissionSelectionUIController.homePressed");
            Run("wait 1");
            Assert.True(Find("MainMenuPanel").activeSelf);
            Assert.False(Find("MissionSelectionPanel").activeSelf);
            Run("tap MissionSelectionPanel.SetActive true");
            // Continue from the reopened panel loads the game within 0.3 s.
            Run("tap MissionSelectionUIController.ContinuePressed");
            Run("wait 0.3");
            Assert.Equal("GamePlayScene", Engine.ActiveSceneName);
        }

        /// <summary>
        /// A purchase client that reports every purchase as a success at once, carrying the product
        /// id it was given.
        /// </summary>
        class PayingClient : UM_InAppPurchaseClient
        {
            public override void Purchase(string productId)
            {
                FinishPurchase(new UM_PurchaseResult { isSuccess = true, product = new UM_InAppProduct { id = productId } });
            }
        }

        [Fact]
        public void StorePurchasesComeBackUnpaidAndVideoPays()
        {
            PlayerPrefs.SetInt("TotalCash", 250);
            StartGame();
            Assert.Equal("250", Label("TotalCash"));
            Run("tap TopBarUI.StoreBtnPressed");
            Assert.True(Find("StorePanel").activeSelf && Find("BackInappBtn").activeSelf);
            Assert.False(Find("MenuCamera").activeSelf);
            // With the client that is in place at start, purchases only print a Purchase line:
            // cash stays 250, RemoveAds stays "false" and no popup opens.
            Run("tap InAppScreenUI.PurchaseConsumable cp_1");
            Run("tap TopBarUI.PurchaseNonConsumable remove_ads");
            Assert.Contains("Purchase: cp_1", Output.ToString());
            Assert.Contains("Purchase: remove_ads", Output.ToString());
            Assert.Equal(250, Constants.GetTotalCash());
            Assert.Equal("false", PlayerPrefs.GetString("RemoveAds"));
            Assert.Null(PopUp());
            Run("tap InAppScreenUI.BackBtn");
            Assert.False(Find("StorePanel").activeSelf);

            Run("tap TopBarUI.MoreGames");
            Assert.True(Find("MoreGamesPanel").activeSelf && Find("BackMoreGameBtn").activeSelf);
            Run("tap TopBarUI.ExitMoreGamePanel");
            Assert.False(Find("MoreGamesPanel").activeSelf);
            // Rate us prints an OpenURL line for the game's store page.
            Run("tap TopBarUI.RateUs");
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.actiongame", Output.ToString());

            // A watched video pays 100 (250 to 350), then a Get your reward popup needs a second
            // confirm. A rewarded video asked for with Cash 250 pays 250 (350 to 600).
            Run("tap TopBarUI.WatchVideo");
            Assert.Equal("Watch Video", PopUp().title.text);
            Confirm();
            Assert.Equal(350, Constants.GetTotalCash());
            Assert.Equal("Get your reward", PopUp().title.text);
            Confirm();
            Run("tap IntegrationManager.ShowUnityAds_RewardedVideo Cash 250");
            Assert.Equal(600, Constants.GetTotalCash());
            Confirm();

            // Once purchases succeed, buying remove_ads shows Purchase success and stores
            // RemoveAds as "true".
            UM_InAppPurchaseManager.Client = new PayingClient();
            Run("tap TopBarUI.PurchaseNonConsumable remove_ads");
            Assert.Equal("Purchase success", PopUp().title.text);
            Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
        }

        [Fact]
        public void IntegrationStartsTheSdksAndHoldsAdsWhenRemoved()
        {
            // A run schedules the notifications; the next launch comes from the second one's id.
            StartGame();
            Run("tap IntegrationManager.LocalNotifications");
            // Saving before Clean and loading the prefs again carries what the first run stored
            // into the second start.
            PlayerPrefs.Save();
            Clean();
            Engine.LoadPrefs();
            // Launched from notification 2, the start opens a popup saying it carries a Cash
            // reward of 100.
            AndroidNotificationManager.Instance.LaunchNotificationId = 2;
            StartGame();
            // The start prints each ad network's ready line and the banner, and logs the Main Menu
            // Screen analytics event.
            string said = Output.ToString();
            foreach (string line in new[] { "Ad: AdMob ready", "Ad: Unity Ads ready", "Ad: Heyzap ready", "Ad: Chartboost ready", "Ad: banner shown" })
                Assert.Contains(line, said);
            Assert.Contains("Main Menu Screen", FirebaseAnalytics.LoggedEvents);
            Assert.StartsWith("App was laucnhed with notification id: 2 has reward?: True type of reward: Cash has value: 100", PopUp().msg.text);

            // The share calls print one line per target after a frame.
            Run("tap IntegrationManager.Share_Facebook_Text");
            Run("tap IntegrationManager.Share_WhatsApp_Texture");
            Run("tap IntegrationManager.Share_Twitter_ScreenShot");
            Run("wait 0.02");
            Assert.Contains("Share: Facebook", Output.ToString());
            Assert.Contains("Share: WhatsApp", Output.ToString());
            Assert.Contains("Share: Twitter", Output.ToString());

            // Only the output written after this point is searched, so the check sees just what
            // these calls print: ad lines while ads are on, and none from the four calls once
            // RemoveAds is "true".
            int before = Output.ToString().Length;
            Run("tap IntegrationManager.ShowAdmobInterstetials");
            Run("tap IntegrationManager.ShowUnity_SkipableVideo");
            Assert.Contains("Ad:", Output.ToString().Substring(before));
            PlayerPrefs.SetString("RemoveAds", "true");
            before = Output.ToString().Length;
            Run("tap IntegrationManager.ShowAdmobInterstetials");
            Run("tap IntegrationManager.ShowUnity_SkipableVideo");
            Run("tap IntegrationManager.ShowChartBoost_Interstitial");
            Run("tap IntegrationManager.ShowBanner");
            Assert.DoesNotContain("Ad:", Output.ToString().Substring(before));
        }
    }
}
