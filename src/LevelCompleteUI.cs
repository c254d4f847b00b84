/*
 * Level-complete screen. Start unlocks the next level or mission, stops music, computes the score
 * from UIManager's cash and timer, and adds it to the stored totals. Update then counts up three
 * labels in turn (cash, time bonus, total) and shows the button panel at the end. The three flags
 * form a sequence in which at most one is true, and TMC is the shared running counter. NextLevel
 * raises SelectedLevel below 10 and reloads the scene; otherwise it unlocks the mission.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleteUI : BaseUI {
    public Text coin_lbl;
    public Text timer_lbl;
    public Text total_lbl;


    public GameObject ref_loading;
 
    UIManager uiManager;

    public GameObject btnPanel;

    private bool isCashCount = false;
    private bool isTimerCount = false;
    private bool isTotalCount = false;
    private float timerCount;
    /// <summary>
    /// Running value shown on whichever label is counting; it is reset to 0 when a stage ends so
    /// the next stage starts from zero.
    /// </summary>
    private int TMC;
    private int timerReward;
    private int totalVal;

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;
        Singleton<GameController>.Instance.cameFromLevelCompleted = 1;
        SetUnlockMissionAndLevel();
        if (!Constants.isMusicOn())
        {
            GetComponent<AudioSource>().Stop();
        }
        if (Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.StopMusic();
        }
        IntegrationManager.Instance.UpdateAnalytics("LevelCompleteScreen SelectedMission" + Singleton<GameController>.Instance.SelectedMission);
        // Must be found before ScoreCalculation, which reads TotalCashEarn and timerCounter from
        // it.
        uiManager = FindObjectOfType<UIManager>();
        ScoreCalculation();
        // Starts the count-up; Update shows nothing until one of the three flags is set.
        isCashCount = true;
        IntegrationManager.Instance.UpdateAnalytics("LevelCompleteUI Screen");
    }

    public void showLoadingScreen()
    {
        // Invoke runs on scaled time, so the time scale is set to 1 for the one-second delay to
        // elapse.
        Time.timeScale = 1;
        ref_loading.SetActive(true);

        Invoke("goToHome", 1f);
    }

    void goToHome()
    {
        Home();
    }
    private void ScoreCalculation()
    {
        // The time bonus is half of timerCounter: 75 gives 37.5, which Convert.ToInt16 rounds to
        // the even value 38. Results outside the short range throw OverflowException.
        timerReward = System.Convert.ToInt16((uiManager.timerCounter / 100f * 50));
        totalVal = uiManager.TotalCashEarn + timerReward;
        Constants.SetTotalScore(totalVal);
        SetPlayerScore(totalVal);
    }

    void SetPlayerScore(int newScore)
    {
        int oldScore = PlayerPrefs.GetInt("player_score", 0);
        // Adds to the stored score instead of replacing it, so each completed level accumulates.
        PlayerPrefs.SetInt("player_score", oldScore + newScore);
    }

    // Update is called once per frame
    void Update()
    {
        timerCount += Time.deltaTime;

        if (isCashCount)
        {

            // The 0.0001 s threshold is passed on nearly every frame, so the counter steps once
            // per frame. With TotalCashEarn 23 it shows 5, 10, 15, 20, 25, then clamps to 23 and
            // hands over to the timer stage.
            if (timerCount > 0.0001f)
            {
                timerCount = 0;
                TMC += 5;
                coin_lbl.text = TMC.ToString();
                if (TMC >= uiManager.TotalCashEarn)
                {
                    TMC = uiManager.TotalCashEarn;
                    coin_lbl.text = TMC.ToString();
                    isCashCount = false;
                    TMC = 0;
                    isTimerCount = true;
                }
                if (Singleton<GameController>.Instance.soundController != null)
                    Singleton<GameController>.Instance.soundController.ScoreCounterSound();
            }
        }
        else if (isTimerCount)
        {

            if (timerCount > 0.0001f)
            {
                timerCount = 0;
                TMC += 5;
                timer_lbl.text = TMC.ToString();
                if (TMC >= timerReward)
                {
                    TMC = timerReward;
                    timer_lbl.text = TMC.ToString();
                    TMC = 0;
                    isTimerCount = false;
                    isTotalCount = true;
                }
                if (Singleton<GameController>.Instance.soundController != null)
                    Singleton<GameController>.Instance.soundController.ScoreCounterSound();
            }
        }
        else if (isTotalCount)
        {
            if (timerCount > 0.0001f)
            {
                timerCount = 0;
                // The total stage steps by 15 per frame, where the other two stages step by 5.
                TMC += 15;
                if (Singleton<GameController>.Instance.soundController != null)
                    Singleton<GameController>.Instance.soundController.ScoreCounterSound();
                total_lbl.text = TMC.ToString();
                if (TMC >= totalVal)
                {
                    TMC = totalVal;
                    total_lbl.text = TMC.ToString();
                    TMC = 0;
                    isTotalCount = false;
                    // The buttons are shown once the total has finished counting.
                    btnPanel.SetActive(true);
                    if (Singleton<GameController>.Instance.soundController != null)
                        Singleton<GameController>.Instance.soundController.StopMusic();
                }
                print("Total score counter start");
            }
        }
    }

    public void NextLevel()
    {
        if (Constants.isSoundOn())
            if (Singleton<GameController>.Instance.soundController != null)
            {
                Singleton<GameController>.Instance.soundController.ButtonClick();
            }

        #region FOR Android & iOS USE
        // Same threshold as SetUnlockMissionAndLevel. Below 10 the level number rises and the
        // current scene reloads with it; at 10 or more the mission unlock path runs.
        if (Singleton<GameController>.Instance.SelectedLevel < 10)
        {
            Singleton<GameController>.Instance.SelectedLevel++;
            Time.timeScale = 1;
            Application.LoadLevel(Application.loadedLevel);
        }
        else
        {
            Time.timeScale = 1;
            Singleton<GameController>.Instance.MissionUnLock();
        }
        #endregion

        if (IntegrationManager.Instance != null)
        {
            IntegrationManager.Instance.ShowAdmobInterstetials();
        }
    }
    /// <summary>
    /// Called from Start before scoring, so progress is unlocked as soon as the screen opens.
    /// </summary>
    private void SetUnlockMissionAndLevel()
    {
        Debug.Log("Inside Level Unlock..");
        if (Singleton<GameController>.Instance.SelectedLevel < 10)
        {
            Singleton<GameController>.Instance.SetUnlockLevels();
        }
        else
        {
            Singleton<GameController>.Instance.MissionUnLock();
        }
    }
}
