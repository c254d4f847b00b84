/*
 * Main menu controller. On start it shows the banner, starts menu music and logs the screen to
 * analytics. If GameController.cameFromLevelCompleted is 1, it opens mission selection instead of
 * the main panel. Most buttons go through waitforSound with a numeric id, which plays a click,
 * waits 0.2 s, fades with the sound controller's Fading component when one exists, then opens the
 * matching panel and reports it. Update copies the ap async operation's progress onto
 * progressSlider.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenuUiController : MonoBehaviour {

    public GameObject ExitUI;
    public GameObject SettingsUI;
    public GameObject StoreUI;
    public GameObject popUp;
    public GameObject SpinUI;
    public GameObject freeCashUI;
    public GameObject moreGames;
	UIHandler uiHandler;
    public GameObject exitBtn;
    public GameObject backBtn;
    public GameObject loadingUI;
    public Scrollbar progressSlider;
    /// <summary>
    /// While this is non-null, Update copies its progress, a 0 to 1 value, into the scrollbar size
    /// every frame.
    /// </summary>
    AsyncOperation ap;

	void Start()
	{
        
		// A UIHandler must exist in the scene, because its panels and back buttons are switched
		// directly in Start and in waitforSound.
		uiHandler = FindObjectOfType<UIHandler>();
		// IntegrationManager.Instance must exist when the menu starts, because it is used here
		// without a null check.
		IntegrationManager.Instance.ShowBanner();
		if (Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.PlayMainMenuMusic();
		IntegrationManager.Instance.UpdateAnalytics("Main Menu Screen");
		// UIManager.Start sets this to 0 when a level begins. A value of 1 reopens the menu on
		// mission selection and swaps the exit button for the back button.
		if(Singleton<GameController>.Instance.cameFromLevelCompleted == 1)
		{
			uiHandler.mainMenuPanel.SetActive(false);
			uiHandler.missionSelectionPanel.SetActive(true);
			exitBtn.SetActive(false);
			backBtn.SetActive(true);
		}


    }

    void Update()
    {
        if (ap != null)
        {
            progressSlider.size = ap.progress;
        }
    }

    /// <summary>
    /// These analytics events are sent at once. The panel switch itself happens later, after the
    /// click delay and fade in waitforSound case 0.
    /// </summary>
    public void Play()
    {
        StartCoroutine(waitforSound(0));
		IntegrationManager.Instance.UpdateAnalytics("Play Button");
		IntegrationManager.Instance.UpdateAnalytics("Coin Pack 1");
    }
	
	public void FreeCashPressed()
    {

  		// Each press creates a new free-cash panel. It is parented to StoreUI with
  		// worldPositionStays false, so it keeps its own layout values.
  		GameObject freeCashObj = Instantiate(freeCashUI) as GameObject;
        freeCashObj.transform.SetParent(StoreUI.gameObject.transform, false);
    }
	
	public void moreGamesPresssed()
	{
		StartCoroutine(waitforSound(11));
        
	}
	public void settingPressed()
	{
		StartCoroutine(waitforSound(8));
	}
	
	public void CrossPressed()
	{
		StartCoroutine(waitforSound(7));
	}
	
	/// <summary>
	/// Closes the spin panel at once, without the click delay or fade used when it opened.
	/// </summary>
	public void SpinCrossPressed()
	{
		SpinUI.SetActive(false);
		uiHandler.backSpin.SetActive(false);
		IntegrationManager.Instance.ShowAdmobInterstetials();
	}

    public void SpinPressed()
    {
        StartCoroutine(waitforSound(1));
    }
	
	
    /// <summary>
    /// Ids are 0 mission selection, 1 spin panel, 7 exit panel, 8 settings and 11 more games; any
    /// other id only plays the click. In each case the panel appears only after the duration
    /// returned by BeginFade has passed.
    /// </summary>
    IEnumerator waitforSound(int id)
    {
		if (Singleton<GameController>.Instance.soundController != null) {
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		}
        yield return new WaitForSeconds(.2f);
        switch (id)
        {
            case 0:
				
                // Fading is enabled only for the fade: alpha is reset to 0, BeginFade(1) starts it
                // and returns its length, and the component is disabled again after that wait.
                if (Singleton<GameController>.Instance.soundController != null) {
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0.0f;
                    float fadeTime = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
                    yield return new WaitForSeconds(fadeTime);
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;
                }
				
				
                // Same switch as the cameFromLevelCompleted path in Start.
                uiHandler.mainMenuPanel.SetActive(false);
                uiHandler.missionSelectionPanel.SetActive(true);
				exitBtn.SetActive(false);
				backBtn.SetActive(true);
				
                IntegrationManager.Instance.UpdateAnalytics("Play Button");

                break;
            case 1:
				
                if (Singleton<GameController>.Instance.soundController != null) {
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0.0f;
                    float fadeTime1 = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
                    yield return new WaitForSeconds(fadeTime1);
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;
                }
				
				
                // SpinCrossPressed hides backSpin again.
                SpinUI.SetActive(true);
                uiHandler.backSpin.SetActive(true);
				IntegrationManager.Instance.UpdateAnalytics("Spin Button");

                break;
            
            case 7:
				
                if (Singleton<GameController>.Instance.soundController != null) {
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0.0f;
                    float fadeTime2 = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
                    yield return new WaitForSeconds(fadeTime2);
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;
                }


                ExitUI.SetActive(true);
		// The exit and settings panels call ShowChartBoost_Interstitial, while more games calls
		// ShowAdmobInterstetials.
		IntegrationManager.Instance.ShowChartBoost_Interstitial();
				IntegrationManager.Instance.UpdateAnalytics("Exit Button");
                break;
            case 8:
				
                if (Singleton<GameController>.Instance.soundController != null) {
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0.0f;
                    float fadeTime3 = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
                    yield return new WaitForSeconds(fadeTime3);
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;
                }
				
				
                SettingsUI.SetActive(true);
		IntegrationManager.Instance.ShowChartBoost_Interstitial();
				IntegrationManager.Instance.UpdateAnalytics("Settings Button");
                break;
            
           
            case 11:
				
                if (Singleton<GameController>.Instance.soundController != null) {
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0.0f;
                    float fadeTime11 = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
                    yield return new WaitForSeconds(fadeTime11);
                    Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;
                }
                moreGames.SetActive(true);
                IntegrationManager.Instance.ShowAdmobInterstetials();
				IntegrationManager.Instance.UpdateAnalytics("More Games Button");
                break;
        }
    }
}
