/*
 * Button handlers for the pause and end-of-level panels. Each one plays the click sound when sound
 * is on and a sound controller exists, then puts Time.timeScale back to 1. After that it reloads
 * the current scene, loads MainMenuScene, or removes this panel.
 */
using UnityEngine;

public class BaseUI : MonoBehaviour {

    public void Replay()
    {
        if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }
        // This reset happens before loading because timeScale is global and survives scene loads,
        // so a paused value of 0 would leave the reloaded level frozen.
        Time.timeScale = 1;
        if (IntegrationManager.Instance != null)
        {
            IntegrationManager.Instance.ShowAdmobInterstetials();
        }

        Application.LoadLevel(Application.loadedLevel);
    }

    public void Home()
    {
        if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }

        Time.timeScale = 1;
        if (IntegrationManager.Instance != null)
        {
            IntegrationManager.Instance.ShowChartBoost_Interstitial();
        }

        Application.LoadLevel("MainMenuScene");
    }

    public void Resume()
    {
        if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }
        Time.timeScale = 1;
        // This removes the GameObject this component sits on, so the component must be on the
        // panel itself.
        Destroy(this.gameObject);
    }
}
