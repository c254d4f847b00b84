/*
 * Handles the quit dialog. Yes logs an analytics event and calls Application.Quit, No hides the
 * dialog and frees unused assets, and three extra buttons open external store pages. Each handler
 * first plays the click sound when sound is enabled and a sound controller exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitUIController : MonoBehaviour {
	
	void Start () {
		// Start runs once per object, so the screen view is logged when the dialog is first
		// started, not on every reopen.
		IntegrationManager.Instance.UpdateAnalytics("Quit Screen");
	}

	public void YesPressed(){
		if(Constants.isSoundOn()){
			if(Singleton<GameController>.Instance.soundController != null)
				Singleton<GameController>.Instance.soundController.ButtonClick();
		}
		IntegrationManager.Instance.UpdateAnalytics("Quit Yes Button");
		// Application.Quit is ignored in the Unity editor; in a built player the application
		// closes.
		Application.Quit();
	}

	public void NoPressed(){
		if(Constants.isSoundOn()){
			if(Singleton<GameController>.Instance.soundController != null)
				Singleton<GameController>.Instance.soundController.ButtonClick();
		}
		// Only deactivates the dialog object, which stays in the scene and can be shown again.
		this.gameObject.SetActive(false);
		
		IntegrationManager.Instance.UpdateAnalytics("Quit No Button");
		Resources.UnloadUnusedAssets();
	}
	
	public void Game1Pressed () {
		if(Constants.isSoundOn()){
			if(Singleton<GameController>.Instance.soundController != null)
				Singleton<GameController>.Instance.soundController.ButtonClick();
		}
		// OpenURL hands the link to the platform's browser or store app; this app keeps running.
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.zensavik.jet.ski.crazy.android.stunt");
		IntegrationManager.Instance.UpdateAnalytics("Game1Pressed Button");
	}
	
	public void Game2Pressed () {
		if(Constants.isSoundOn()){
			if(Singleton<GameController>.Instance.soundController != null)
				Singleton<GameController>.Instance.soundController.ButtonClick();
		}
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.zensavik.jetski.racing.mania");
		IntegrationManager.Instance.UpdateAnalytics("Game2Pressed Button");
	}
	
	public void Game3Pressed () {
		if(Constants.isSoundOn()){
			if(Singleton<GameController>.Instance.soundController != null)
				Singleton<GameController>.Instance.soundController.ButtonClick();
		}
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.zensavik.skijet.rescue.simulator2016");
		IntegrationManager.Instance.UpdateAnalytics("Game3Pressed Button");
	}
}
