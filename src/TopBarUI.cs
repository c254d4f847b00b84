/*
 * Top bar shared by the menu screens. It shows the saved cash total from Constants, opens the
 * store, more-games and daily-bonus panels, and opens the store page for this app. It also spawns
 * a watch-video pop-up and passes non-consumable purchases to IntegrationManager. Most handlers
 * play a click only when GameController has a sound controller, and UIHandler is looked up on
 * start for the more-games back button.
 */
using UnityEngine;
using UnityEngine.UI;
public class TopBarUI : MonoBehaviour {

    public GameObject storeUI;
    public GameObject backBtn, cam;
    public GameObject totalCash_txt;
    public GameObject popUp;
    public GameObject MoreGamesPanel, dailybonus;
    UIHandler uiHandler;
	// Use this for initialization
	void Start () {
        // The cash text is filled once on start, so TotalCashUI has to be called again after the
        // total changes.
        TotalCashUI();
        uiHandler = FindObjectOfType<UIHandler>();
    }
    public void StoreBtnPressed()
    {
        if (Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }


        storeUI.SetActive(true);
        backBtn.SetActive(true);
        // The cam object is switched off while the store is shown.
        cam.SetActive(false);
    }

    public void TotalCashUI()
    {
        totalCash_txt.GetComponent<Text>().text = Constants.GetTotalCash().ToString();
    }

    public void MoreGames()
    {
        if (Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }
        MoreGamesPanel.SetActive(true);
        uiHandler.backMoreGame.SetActive(true);
        IntegrationManager.Instance.UpdateAnalytics("More Games Button");
    }
    public void dailyBonus()
    {
        dailybonus.SetActive(true);
    }

    public void RateUs()
    {
        if (Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }
        // The store page address is built from Application.bundleIdentifier, so the link follows
        // this build's identifier.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
    }
    public void ExitMoreGamePanel()
    {
        if (Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }
        MoreGamesPanel.SetActive(false);
        uiHandler.backMoreGame.SetActive(false);
        IntegrationManager.Instance.ShowChartBoost_Interstitial();
        IntegrationManager.Instance.UpdateAnalytics("More Games Back Button");
    }
    public void WatchVideo()
    {
        if (Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }
        GameObject popUpObj=Instantiate(popUp) as GameObject;
        // watch_video is passed to GenericPopUp.setPopUp after the three display strings for the
        // title, message and button.
        popUpObj.GetComponent<GenericPopUp>().setPopUp("Watch Video", "Watch Video to get Cash.", "Watch Video", "watch_video");
        popUpObj.transform.SetParent(gameObject.transform, false);
        IntegrationManager.Instance.UpdateAnalytics("WatchVideo Button");
    }
    public void PurchaseNonConsumable(string InAppID)
    {
        IntegrationManager.Instance.Purchase_NonConsumable(InAppID);
    }
}
