/*
 * Pause overlay that logs an analytics event when it starts; Resume sets the time scale back to 1
 * and hides the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseUI : BaseUI {

	// Use this for initialization
	void Start () {
       if (IntegrationManager.Instance != null)
       {
           IntegrationManager.Instance.UpdateAnalytics("PauseScreen ");
       }
    }

	public void Resume(){
		Time.timeScale = 1;
		gameObject.SetActive (false);
	}
}
