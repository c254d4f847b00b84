/*
 * Drives the mission and level picker. Start reads the unlocked level count from GameController,
 * selects that level, and paints the level text, lock state and highlighted mission. The arrow
 * buttons step ArrowCounter through 1..TotalNoOfLevel with wraparound; each step re-runs LevelUI
 * and LevelUnlockUI and copies the value to GameController.SelectedLevel. Mission buttons store
 * SelectedMission and recolour the mission images. Continue and home go through waitforSound,
 * which plays a click, waits briefly, then either starts the async scene load that Update mirrors
 * on the progress bar or fades back to the main menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Per-level text editable in the Inspector; LevelUI reads Msg at index ArrowCounter - 1, so entry
/// 0 describes level 1.
/// </summary>
[System.Serializable]
public class LevelInfo{
	public string Name;
	public string Msg;
}

public class MissionSelectionUIController : MonoBehaviour {

	public GameObject loadingUI;
	public Color[] missionhover_color;
	public GameObject[] missionLock_Img;
	public GameObject[] mission_Img;

	/// <summary>
	/// The 1-based level currently shown; Start overwrites it with the unlocked level count.
	/// </summary>
	[HideInInspector]
	public int ArrowCounter = 1;
	public AudioClip clickClip;
	UIHandler uiHandler;
	public Text totalLevel_txt;
	public Text Msg;
	public int TotalNoOfLevel =10;
	public int totalMissions;
	/// <summary>
	/// Target counts indexed like levelInfo (level n at n - 1), so it needs an entry for each level
	/// LevelUI displays.
	/// </summary>
	public int[] NoOfTargetToKill;

	/// <summary>
	/// Set only when the continue branch starts the scene load; until then it stays null and Update
	/// leaves the progress bar alone.
	/// </summary>
	AsyncOperation ap;
	public Scrollbar progressSlider;
	public GameObject nextBtn;
	public GameObject lockBtn;
	public LevelInfo[] levelInfo;

	void Awake()
	{
		
	}

	void Start () {

		// Opens on the highest unlocked level, so the first level shown passes the lock check in
		// LevelUnlockUI.
		ArrowCounter = Singleton<GameController>.Instance.GetUnlockLevels();
		Singleton<GameController>.Instance.SelectedLevel = ArrowCounter;
		uiHandler = FindObjectOfType<UIHandler>();
		LevelUI();
		LevelUnlockUI();
		IntegrationManager.Instance.UpdateAnalytics("Mission Selection Screen");
		// Highlights the mission GameController already holds; ShowPressedState indexes
		// mission_Img with missionNum - 1, so the value must be 1 or more.
		ShowPressedState(Singleton<GameController>.Instance.SelectedMission);
	}

	void Update()
	{
		if(ap != null)
		{
			// AsyncOperation.progress runs from 0 to 1, the same range as Scrollbar.size, so it is
			// assigned directly.
			progressSlider.size = ap.progress;
		}
	}

	void InitMission(){
	}

	public void MissionUI(){

	}

	public void MissionClicked(int missionNumber){
		if(Constants.isSoundOn()){
			if(Singleton<GameController>.Instance.soundController != null)
				Singleton<GameController>.Instance.soundController.ButtonClick();

		}
		print("Mission No : " + missionNumber);
		// Stored on GameController so the choice outlives this screen and is there when the game
		// scene loads.
		Singleton<GameController>.Instance.SelectedMission = missionNumber;
		IntegrationManager.Instance.UpdateAnalytics("SelectedMission Button" + Singleton<GameController>.Instance.SelectedMission);
		ShowPressedState(missionNumber);
		LevelUI();
		LevelUnlockUI();
	}

	void ShowPressedState(int missionNum){
		// Resets every mission image to colour 0, then tints only the chosen one with colour 1;
		// mission 1 maps to mission_Img[0].
		for (int i = 0; i < mission_Img.Length; i++) {
			mission_Img [i].GetComponent<Image>().color = missionhover_color[0];
		}
		mission_Img [missionNum - 1].GetComponent<Image>().color = missionhover_color[1];

	}

	IEnumerator waitforSound(int id){
		if(Constants.isSoundOn()){
			if(Singleton<GameController>.Instance.soundController != null)
				Singleton<GameController>.Instance.soundController.ButtonClick();
		}
		// A short pause after the click sound before the chosen action runs.
		yield return new WaitForSeconds(0.05f);
		switch(id){
		case 1:
			Resources.UnloadUnusedAssets();
			break;
		case 2:
			loadingUI.SetActive(true);
			// The handle is kept in ap so Update can move progressSlider each frame while the
			// scene loads.
			ap = SceneManager.LoadSceneAsync("GamePlayScene");
			IntegrationManager.Instance.DestroyBanner();
			IntegrationManager.Instance.UpdateAnalytics("MissionSelection Continue Button");
			Resources.UnloadUnusedAssets();
			break;
		case 3:
			if(Singleton<GameController>.Instance.soundController != null){
				Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
				Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0.0f;
				// BeginFade returns the fade's duration; the coroutine waits that long before
				// disabling the fader and switching panels.
				float fadeTime = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
				yield return new WaitForSeconds(fadeTime);
				Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;
			}

			// Back to the main menu: the main panel and exit button turn on, and the mission panel
			// and its back button turn off.
			uiHandler.mainMenuPanel.SetActive(true);
			uiHandler.missionSelectionPanel.SetActive(false);
			uiHandler.backMissionSelectionBtn.SetActive(false);
			uiHandler.backExitBtn.SetActive(true);
			IntegrationManager.Instance.UpdateAnalytics("MissionSelection Back Button");
			Resources.UnloadUnusedAssets();
			break;
		}
	}

	public void LeftArrowPressed(){

		if(Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.ButtonClick();

		// Wraps from level 1 to the last: with TotalNoOfLevel 10, the counter goes from 1 to 11,
		// and the decrement below leaves 10.
		if (ArrowCounter == 1)
		{
			ArrowCounter = TotalNoOfLevel+1;
		}

		ArrowCounter--;
		LevelUI();
		LevelUnlockUI();
		Singleton<GameController>.Instance.SelectedLevel = ArrowCounter;

	}

	public void RightArrowPressed(){

		if(Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.ButtonClick();

		// Wraps past the last level: with 10 levels, the counter goes from 10 to 0, and the
		// increment below gives 1.
		if (ArrowCounter == TotalNoOfLevel) {
			ArrowCounter = 0;
		}

		ArrowCounter ++;
		LevelUI();
		LevelUnlockUI();
		Singleton<GameController>.Instance.SelectedLevel = ArrowCounter;
	}

	void LevelUnlockUI(){
		// Levels above the unlocked count show the lock button instead of Next; with 3 unlocked,
		// level 4 is locked and level 3 is open.
		if(ArrowCounter > Singleton<GameController>.Instance.GetUnlockLevels()){
			nextBtn.SetActive(false);
			lockBtn.SetActive(true);
		}
		else{
			nextBtn.SetActive(true);
			lockBtn.SetActive(false);
		}

		print ("total level unlock " + Singleton<GameController>.Instance.GetUnlockLevels() );
		print ("Arrow Counter " + ArrowCounter);

	}

	void LevelUI(){
		// Shows the position as, for example, 3/10 for level 3 of 10.
		totalLevel_txt.text = ArrowCounter + "/" + TotalNoOfLevel;
		// Cases 1 to 10 all read index ArrowCounter - 1 (level 3 uses entry 2). Any other value,
		// including levels above 10 if TotalNoOfLevel is raised, falls to the default text.
		switch(ArrowCounter){
		case 1:
			Msg.text = levelInfo[ArrowCounter -1].Msg + "\n Targets: " + NoOfTargetToKill[ArrowCounter -1];
			break;
		case 2:
			Msg.text = levelInfo[ArrowCounter -1].Msg + "\n Targets: " + NoOfTargetToKill[ArrowCounter -1];
			break;
		case 3:
			Msg.text = levelInfo[ArrowCounter -1].Msg + "\n Targets: " + NoOfTargetToKill[ArrowCounter -1];
			break;
		case 4:
			Msg.text = levelInfo[ArrowCounter -1].Msg + "\n Targets: " + NoOfTargetToKill[ArrowCounter -1];
			break;
		case 5:
			Msg.text = levelInfo[ArrowCounter -1].Msg + "\n Targets: " + NoOfTargetToKill[ArrowCounter -1];
			break;
		case 6:
			Msg.text = levelInfo[ArrowCounter -1].Msg + "\n Targets: " + NoOfTargetToKill[ArrowCounter -1];
			break;
		case 7:
			Msg.text = levelInfo[ArrowCounter -1].Msg + "\n Targets: " + NoOfTargetToKill[ArrowCounter -1];
			break;
		case 8:
			Msg.text = levelInfo[ArrowCounter -1].Msg + "\n Targets: " + NoOfTargetToKill[ArrowCounter -1];
			break;
		case 9:
			Msg.text = levelInfo[ArrowCounter -1].Msg + "\n Targets: " + NoOfTargetToKill[ArrowCounter -1];
			break;
		case 10:
			Msg.text = levelInfo[ArrowCounter -1].Msg + "\n Targets: " + NoOfTargetToKill[ArrowCounter -1];
			break;
		default:
			Msg.text = " No Targets: " ;
			break;
		}
	}


	public void homePressed(){
		// Id 3 selects the branch that fades and returns to the main menu.
		StartCoroutine(waitforSound(3));
	}

	public void ContinuePressed(){
		// Id 2 selects the branch that shows the loading UI and starts loading GamePlayScene.
		StartCoroutine(waitforSound(2));

	}


}
