/*
 * Runs the game-over screen: on start it stops its own music if music is off, stops game music,
 * shows a video and logs analytics. showLoadingScreen resets time scale first so that the
 * one-second scaled Invoke to Home can fire.
 */
using UnityEngine;

public class GameOverUI : BaseUI {

	public GameObject ref_loading;
	void Start(){
		if(!Constants.isMusicOn())
			GetComponent<AudioSource>().Stop();
		if(Singleton<GameController>.Instance.soundController!=null)
			Singleton<GameController>.Instance.soundController.StopMusic();
		IntegrationManager.Instance.ShowUnity_SkipableVideo();
		IntegrationManager.Instance.UpdateAnalytics("GameOver SelectedMission = "+Singleton<GameController>.Instance.SelectedMission);
		IntegrationManager.Instance.UpdateAnalytics("GameOverUI Screen");
	}

	void Update(){
	}

	public void showLoadingScreen(){
		Time.timeScale=1;
		ref_loading.SetActive (true);
		Invoke ("goToHome", 1f);		
	}

	private void goToHome(){
		Home();
	}
}
