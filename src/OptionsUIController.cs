/*
 * Runs the settings panel. Start sets the music and sound toggles from stored preferences and
 * restores the saved car control choice. Both arrow buttons flip that choice between BUTTON (0)
 * and TILT (1) and save it to PlayerPrefs. The music and sound buttons toggle Constants flags and
 * swap their sprites, and Back hides the panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OptionsUIController : MonoBehaviour {
	public Sprite[] onOffSprite;
	public Image Music;
	public Image Sound;
	public Text carControl_lbl;
	/// <summary>
	/// The current control choice, kept in 0..1 and mirrored to the WhichCarControlSelect
	/// preference.
	/// </summary>
	int counter;

	void Awake()
	{
	}

	void Start () {

		setBtns();
		InitCarControlLbl();
	}

	public void LeftArrowClick()
	{
		if (Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.ButtonClick();


		// With only two choices, both arrows just toggle: 0 goes to 1 here, and 1 steps down to 0.
		if (counter == 0) {
			counter = 1;
		} else{
			counter-- ;
		}
		print("LEFT ARROW CLICK "+ counter);
		ShowControlName(counter);
	}

	public void RightArrowClick()
	{
		if (Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.ButtonClick();

		if (counter == 1) {
			counter = 0;
		} else{
			counter++ ;
		}
		print("RIGHT ARROW CLICK "+ counter);
		ShowControlName(counter);
	}

	void ShowControlName(int count)
	{
		// Saved on every change, so the choice persists with no separate save step.
		PlayerPrefs.SetInt("WhichCarControlSelect",count);
		
		switch(count)
		{
		case 0:
			carControl_lbl.text = "BUTTON";
			break;
		case 1:
			carControl_lbl.text = "TILT";
			break;
		}
	}

	void InitCarControlLbl()
	{
		int count = PlayerPrefs.GetInt("WhichCarControlSelect",0);
		counter = count;
		ShowControlName(count);
	}

	void setBtns(){
		// On first run, writes 0 for the key and shows sprite 0, the same sprite shown when the
		// flag reports on.
		if (!PlayerPrefs.HasKey ("music")) {
			PlayerPrefs.SetInt("music", 0);
			Music.sprite = onOffSprite [0];
		} else {
			if (!Constants.isMusicOn())
				Music.sprite = onOffSprite [1];
			else
				Music.sprite = onOffSprite [0];
		}

		if (!PlayerPrefs.HasKey ("sound")) {
			PlayerPrefs.SetInt("sound", 0);
			Sound.sprite = onOffSprite [0];
		} else {
			if (!Constants.isSoundOn())
				Sound.sprite = onOffSprite [1];
			else
				Sound.sprite = onOffSprite [0];
		}
	}

	public void MusicClicked(){
		// Turning music off stores 1, shows sprite 1 and stops all tracks; turning it on stores 0,
		// shows sprite 0 and restarts the menu music, so the stored value matches the sprite
		// index.
		if (Constants.isMusicOn()) {	//on
			Music.sprite = onOffSprite [1];
			Constants.setMusic (1);
			if(Singleton<GameController>.Instance.soundController != null)
				Singleton<GameController>.Instance.soundController.StopMusic();
		} else {
			Music.sprite = onOffSprite [0];
			Constants.setMusic (0);
			if(Singleton<GameController>.Instance.soundController != null)
				Singleton<GameController>.Instance.soundController.PlayMainMenuMusic();
		}
		IntegrationManager.Instance.UpdateAnalytics("Music Button");
	}

	public void SoundClicked(){
		if (Constants.isSoundOn()) {
			Sound.sprite = onOffSprite [1];
			Constants.setSound (1);
		} else {
			Sound.sprite = onOffSprite [0];
			Constants.setSound (0);
		}
		IntegrationManager.Instance.UpdateAnalytics("Sound Button");
	}

	public void BackPressed(){
		if(Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.ButtonClick();

		this.gameObject.SetActive(false);
		Resources.UnloadUnusedAssets();
		IntegrationManager.Instance.UpdateAnalytics("Setting Back Button");
	}
}
