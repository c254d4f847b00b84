/*
 * Central audio player. The first instance survives scene loads and registers itself with
 * GameController; later copies destroy themselves. Music plays through the menu and in-game
 * sources, and every effect method checks the sound flag before playing.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	public AudioClip buttonClickClip;
	public AudioClip mainMenuBg;
	public AudioClip ingameBg;
	public AudioClip coinClip;
	public AudioClip winningSound;
	public AudioClip LossingSound;
	public AudioClip cashCollect;
	public AudioSource  audioMainMenu,audioIngame,audioOthers;
	public AudioClip[] signal;
	public AudioClip[] voiceList;
	static bool isCreated = false;
	
	void Awake () {

		// The static flag persists across scene loads, so only the first instance registers and
		// any later copy is destroyed.
		if(!isCreated){
			isCreated = true;
			DontDestroyOnLoad(this);
			Singleton<GameController>.Instance.soundController = this;
		}else
		    Destroy (gameObject);
	}

	public void PlayMainMenuMusic(){
		if(Constants.isMusicOn()){
			StopMusic();
			audioMainMenu.Play();
		}
	}

	public void PlayIngameMusic(){
		// In-game music starts 5 seconds later, through Invoke calling DelayMusic by name.
		Invoke("DelayMusic",5f);
	}

	void DelayMusic(){
		if(Constants.isMusicOn()){
			// Stops all three sources first so only one track plays at a time.
			StopMusic();
			audioIngame.Play();
		}
	}
	
	public void StopMusic(){
		audioMainMenu.Stop();
		audioIngame.Stop();
		audioOthers.Stop();
	}

	public void ButtonClick(){
		if(Constants.isSoundOn())
			audioMainMenu.PlayOneShot(buttonClickClip,1.0f);
	}

	public void SignalClick(AudioClip clip){
		if(Constants.isSoundOn())
			audioIngame.PlayOneShot(clip);
	}

	public void ScoreCounterSound(){
		if(Constants.isSoundOn())
			audioOthers.Play();
	}

	public void CashCollectSound(){
		if(Constants.isSoundOn())
			audioIngame.PlayOneShot(cashCollect);
	}

	public void VoiceSound(){
		// Random.Range with int bounds excludes the maximum, so every index in voiceList can be
		// picked; the list must not be empty.
		if(Constants.isSoundOn())
			audioIngame.PlayOneShot(voiceList[Random.Range(0,voiceList.Length)]);
	}
	
	public void GameWinningSound(){
		if(Constants.isSoundOn())
			audioIngame.PlayOneShot(winningSound);
	}

	public void GameLossingSound(){
		if(Constants.isSoundOn())
			audioIngame.PlayOneShot(LossingSound);
	}
}
