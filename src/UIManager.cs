/*
 * In-level HUD and flow controller. setLevel receives the level data, starts the countdown and
 * polls for the PlayerController, then applies its weapon launchers and the saved control scheme
 * once found. Until GameController.isGameCompleted is set, Update runs the timer and handles fire
 * (F or FireBtn) and missile (G or MissileBtn) input. Reaching the enemy total leads through
 * waitTuts to GameCompleted, and the timer reaching zero calls GameOver. Both fade the screen and
 * spawn a result panel under UIParent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class UIManager : MonoBehaviour
{
	public GameObject waitClimbUI,rotateCamera;
    public RCCUIController gasPedalUi;
    public RCCUIController brakePedalUi;
    public RCCUIController leftArrowUi;
    public RCCUIController rightArrowUi;
    public RCCUIController handbrakeUi;

    public Transform pedalPosition;
    public Text uiTextLabel;
    public Text brakeLabel;
    public Text handBrakeLabel;
    public GameObject[] PlayerList;
    public RCCCarCamera rccCarCamera;

    public Text TargetStatus_lbl;
    public Text timer_lbl;
    public Text cashCollect_lbl;
    /// <summary>
    /// Set by setLevel. Timer does nothing until then and clears it when time runs out, so GameOver
    /// fires once.
    /// </summary>
    bool IsGameStart = false;

    public GameObject pausePanel;
    public PlayerController playerController;
    GameSceneController gameSceneController;
    public GameObject LevelComppleteUI_Prefab, GameOverUI_Prefab, UIParent;
    public int TotalCashEarn = 0, TotalTargetKill = 0;
    public GameObject MoneyPackTxt;
    public Image PlayerHealthBar_Car;
    public Image Timer_Bar;
    public Text missileCount_txt, EndingMsg_txt, EndingMsg_Title_txt;
    public GameObject EndMessage;
    public WeaponLauncher[] playerWeaponLauncher;
    public GameObject LoadingSceneObj;
    public GameObject[] TutorialSteps;
    /// <summary>
    /// MotionBlurStatus blocks RefreshBtn until Delay has run, and isFire holds the fire button
    /// state.
    /// </summary>
    bool MotionBlurStatus = true, isFire;
    float fireTimer;
    public LevelProperties LevelsDetails;
    float totalTime;
    public GameObject CarPickerObj;


    public void AfterClimbWait()
	{
		waitClimbUI.SetActive(true);
		StartCoroutine( Wait());
	}
	
	IEnumerator Wait()
	{
		yield return new WaitForSeconds(3f);
		waitClimbUI.SetActive(false);
		StopCoroutine(Wait());
	}

    public void setPickupMoney(int value)
    {
        if (MoneyPackTxt)
        {
            // One floating label is created per pickup and destroyed after 1 s. Example:
            // setPickupMoney(50) shows +50.
            GameObject moneyTxt = Instantiate(MoneyPackTxt) as GameObject;
            moneyTxt.GetComponent<Text>().text = "+" + value;
            moneyTxt.transform.SetParent(UIParent.transform, false);
            Destroy(moneyTxt, 1f);
        }
    }

    public void LoadMyScene(string sceneName)
    {
        if (LoadingSceneObj)
        {
            LoadingSceneObj.GetComponent<LaodingScene>().startScene(sceneName,true,"Unity");
        }
    }


    void Start()
    {
        rotateCamera.SetActive(true);

        // Resets the shared flags so Update runs again and the main menu next opens on its main
        // panel.
        Singleton<GameController>.Instance.cameFromLevelCompleted = 0;
        Singleton<GameController>.Instance.isGameCompleted = false;
        // UITargetStatus(0) draws the first kill label and reads LevelsDetails, so LevelsDetails
        // must already be assigned when Start runs.
        UITargetStatus(0);
       MissileCountUI();
    }

    public void openTutorialStep(int tIndex)
    {
        for (int i = 0; i < TutorialSteps.Length; i++)
        {
            if (i == tIndex)
            {
                TutorialSteps[i].SetActive(true);
                // Time stops 0.5 s after a step opens, and continueTutorial cancels a pending
                // stop. An index with no matching element closes every step and schedules no
                // pause.
                Invoke("setDelay", 0.5f);
            }
            else
            {
                TutorialSteps[i].SetActive(false);
            }
        }
    }

    void setDelay()
    {
        Time.timeScale = 0;
    }

    public void continueTutorial()
    {
        CancelInvoke("setDelay");
        Time.timeScale = 1;
        for (int i = 0; i < TutorialSteps.Length; i++)
        {
            TutorialSteps[i].SetActive(false);
        }
    }

    IEnumerator findVehicleController()
    {
        print("Started....");
             yield return new WaitForSeconds(0.5f);
          // Polls about once a second until a PlayerController is in the scene. Launchers and
          // control settings are applied only after that, because SetValues dereferences
          // playerController.
          while (playerController == null)
           { 
            playerController = FindObjectOfType<PlayerController>();
            yield return null;
            yield return new WaitForSeconds(1f);
           }
        print("Completed....");
        playerWeaponLauncher = playerController.weaponLauncher;
        ControlSwitching();
        StopCoroutine(findVehicleController());
    }

    void Update()
    {
        if (Singleton<GameController>.Instance.isGameCompleted)
        {
            return;
        }
        // Nothing below runs once the level is completed, so fire and missile input stop along
        // with the timer.
        Timer();

        if (Input.GetKey(KeyCode.F))
        {
            FireBtn(true);
        }
        else if (Input.GetKeyUp(KeyCode.F))
        {
            FireBtn(false);
        }

        if (Input.GetKey(KeyCode.G))
        {
            MissileBtn();
        }

        // After a single FireBtn(true) call, the first shot comes 0.22 s later and then one every
        // 0.22 s. So a one-second hold fires about four times.
        if (isFire && playerWeaponLauncher != null && Time.time - fireTimer > 0.22f)
        {
            GogaFire();
            fireTimer = Time.time;
        }

    }

    public void FireBtn(bool val)
    {
        isFire = val;
        if (val)
        {
            fireTimer = Time.time;
        }
    }

    public void GogaFire()
    {
        // Gunfire uses launcher 0 only; MissileBtn uses index 1.
        if (playerWeaponLauncher.Length >= 1)
        {
            playerWeaponLauncher[0].Shoot();
        }
        else
        {
            Debug.Log("No Player weapon launcher...");
        }
    }

    public void RefreshBtn()
    {
        // Calls RefreshClicked and turns on camera MotionBlur. Delay turns the blur off and allows
        // another refresh after 1 s.
        if (MotionBlurStatus)
        {
            playerController.RefreshClicked();
            rccCarCamera.GetComponent<MotionBlur>().enabled = true;
            MotionBlurStatus = false;
            Invoke("Delay", 1.0f);
        }
    }

    private void Delay()
    {
        rccCarCamera.GetComponent<MotionBlur>().enabled = false;
        MotionBlurStatus = true;
    }

    public void MissileBtn()
    {
        // Needs a second launcher with isFireMissile true. A missile is shot and the saved count
        // lowered by one only while stock remains, but the label is refreshed either way.
        if (playerWeaponLauncher != null && playerWeaponLauncher.Length > 1)
        {
            if (playerWeaponLauncher[1].isFireMissile == true)
            {
                if (Constants.GetTotalMissile() > 0)
                {
                    playerWeaponLauncher[1].Shoot();
                    Constants.SetTotalMissile(-1);
                }
                MissileCountUI();
            }

        }
        else
        {
            print("No player weapon luncher...");
        }
    }

    void MissileCountUI()
    {
        int missileCount = Constants.GetTotalMissile();
        missileCount_txt.text = "" + missileCount;
    }

    public void GameCompleted()
    {
        Singleton<GameController>.Instance.isGameCompleted = true;
        // The flag is set first, so Update stops the timer and input during the 2 s wait and the
        // fade.
        StartCoroutine(Fading(LevelComppleteUI_Prefab, 2f));
    }

    public void EndingMsg(string greeting,string title)
    {
        EndingMsg_txt.text = greeting;
        EndingMsg_Title_txt.text = title;
        EndMessage.SetActive(true);
    }

    public void GameOver()
    {
        StartCoroutine(Fading(GameOverUI_Prefab, 2f));
    }

    public void ControlSwitchingBtnClicked()
    {
        // Cycles the saved scheme from 0 buttons to 1 tilt to 2 steering wheel and back to 0. Any
        // other stored value also goes back to 0.
        int cSelect = PlayerPrefs.GetInt("WhichCarControlSelect", 0);
        if (cSelect == 0)
            PlayerPrefs.SetInt("WhichCarControlSelect", 1);
        else if (cSelect == 1)
                PlayerPrefs.SetInt("WhichCarControlSelect", 2);
        else
            PlayerPrefs.SetInt("WhichCarControlSelect", 0);
        ControlSwitching();
    }

    void ControlSwitching()
    {
        print("Control Switching call ");
        int cSelect = PlayerPrefs.GetInt("WhichCarControlSelect", 0);
        // Any value other than 0 or 1 selects the steering wheel, and each branch rewrites the key
        // with its own value.
        if (cSelect == 0)
            ButtonsControl();
        else if(cSelect == 1)
            TiltControl();
        else
            SteeringControl();
    }

    void ButtonsControl()
    {
        SetValues(false, false);
        PlayerPrefs.SetInt("WhichCarControlSelect", 0);
    }

    void SteeringControl()
    {
        SetValues(false, true);
        PlayerPrefs.SetInt("WhichCarControlSelect", 2);
    }
  
    void TiltControl()
    {
        SetValues(true, false);
        PlayerPrefs.SetInt("WhichCarControlSelect", 1);
    }

    /// <summary>
    /// playerController must be set and carry an RCCCarControllerV2, or these lines throw.
    /// </summary>
    void SetValues(bool tilt, bool steering)
    {
        playerController.gameObject.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = tilt;
        playerController.gameObject.GetComponent<RCCCarControllerV2>().steeringWheelControl = steering;
    }

    IEnumerator Fading(GameObject objPrefab, float val)
    {
        // Waits val seconds, then runs the sound controller's fade if one is present, before
        // spawning the prefab and calling ShowUnity_SkipableVideo.
        yield return new WaitForSeconds(val);
        if (Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
            Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0.0f;
            float fadeTime = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
            yield return new WaitForSeconds(fadeTime);
            Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;
        }

        GameObject obj = Instantiate(objPrefab) as GameObject;
        obj.transform.SetParent(UIParent.transform, false);
              IntegrationManager.Instance.ShowUnity_SkipableVideo();
    }

    public void setLevel(LevelProperties Lvl)
    {
        LevelsDetails = Lvl;
        // The total and the remaining time both start at the level time, so Timer_Bar drains from
        // 1 to 0.
        totalTime = timerCounter = Lvl.getLevelTime();
        StartCoroutine(findVehicleController());
        IsGameStart = true;
        LevelsDetails.setActiveEndPoint(false);
        EndMessage.SetActive(false);
    }

    public void setCarPicker(bool act)
    {
        CarPickerObj.SetActive(act);
    }

    public void UITargetStatus(int val)
    {
        // Adds val kills and redraws killed/total. On reaching the total the counter resets to 0
        // and completion follows 1.5 s later. Example: with a total of 5 and 4 kills,
        // UITargetStatus(1) shows 5/5 and starts waitTuts.
        TotalTargetKill += val;
        TargetStatus_lbl.text = TotalTargetKill + "/" + LevelsDetails.getTotalEnemies().ToString();
        if (TotalTargetKill >= LevelsDetails.getTotalEnemies())
        {
            Debug.Log("task complete call in Ui...");
            TargetStatus_lbl.text = TotalTargetKill + "/" + LevelsDetails.getTotalEnemies().ToString();
            TotalTargetKill = 0;
            StartCoroutine(waitTuts());
        }
    }

    IEnumerator waitTuts()
    {
        yield return new WaitForSeconds(1.5f);
        GameCompleted();
        StopCoroutine(waitTuts());
    }

    public void UICollectCash()
    {
        cashCollect_lbl.text = TotalCashEarn.ToString();
    }

    void Timer()
    {
        if (!IsGameStart)
            return;
        // Counts down by scaled frame time, so the timer freezes while Time.timeScale is 0 during
        // pause or tutorial steps.
        timerCounter -= Time.deltaTime;

        if (timerCounter <= 0)
        {
            IsGameStart = false;

            if (Timer_Bar)
            {
                Timer_Bar.fillAmount = 0;
                timerCounter = 0;
            }

            timer_lbl.text = "00h 00m 00s";
            GameOver();

        }

        // Example: 3725 s left formats as 01h 02m 05s.
        System.TimeSpan t = System.TimeSpan.FromSeconds(timerCounter);

        timer_lbl.text = string.Format("{0:D2}h {1:D2}m {2:D2}s", t.Hours, t.Minutes, t.Seconds);

	    if (Timer_Bar) {
		    Timer_Bar.fillAmount = timerCounter / totalTime;
	    }
    }


    public float timerCounter;
    public void PauseBtnPressed()
    {
        // Setting timeScale to 0 freezes the timer and physics until something sets it back to 1,
        // such as BaseUI.Resume.
        Time.timeScale = 0;
        pausePanel.SetActive(true);
		if(IntegrationManager.Instance != null)
		{
			IntegrationManager.Instance.ShowChartBoost_Interstitial();
			IntegrationManager.Instance.UpdateAnalytics("Pause  Button");
		}
    }

    public void SwitchMode()
    {
        // Runs only while the current mission has one level unlocked. It opens tutorial step 25
        // and saves SwitchModeTut as 1.
        if (Singleton<GameController>.Instance.GetUnlockLevels() == 1)
        {
            openTutorialStep(25);
            PlayerPrefs.SetInt("SwitchModeTut", 1);
        }
    }


}
