/*
 * Decides at startup whether to offer the daily bonus by comparing the current time with a login
 * time stored in PlayerPrefs, and it records collected rewards and the cash total there too. Awake
 * caches the panel's controller before Start schedules the panel and the reward button one second
 * later. RewardCollected advances a gift counter that wraps back to 0 after the seventh day and
 * restarts the clock.
 */
using UnityEngine;
using System;

public class CheckDailyBonuns : MonoBehaviour {

	public GameObject DailyBonus;
	DailyBonusUiController refDailyBonusUIController;

	void Start ()
	{
		
		DateTime time = System.DateTime.Now;


		// HasLogin is written only by RewardCollected, so until a first reward is collected the
		// panel is offered on every start and the stored time is overwritten each time.
		if (PlayerPrefs.HasKey ("HasLogin") == false) { //check first time played
			
			PlayerPrefs.SetString ("LoginDayTime", time.ToString ()); //save current time

			Invoke ("ShowDailyBonusPopUp", 1); //show daily bonus
			Invoke ("ShowRewardButton", 1); 
		} else {
			TimeSpan DiffernceTime = time - Convert.ToDateTime (PlayerPrefs.GetString ("LoginDayTime"));

			// Both tests mean more than a full day since the stored time: 25 hours passes, 23 does
			// not.
			if (DiffernceTime.TotalHours > 24 || DiffernceTime.TotalDays > 1) {

				print ("it is login after 24 hours");

				Invoke ("ShowDailyBonusPopUp", 1);
				Invoke ("ShowRewardButton", 1);
			}
		}

	
	}
	
	void Awake()
	{
		refDailyBonusUIController = DailyBonus.GetComponent<DailyBonusUiController> ();
	}

	void Update () {

	
	}

	public void ShowDailyBonusPopUp()
	{
		DailyBonus.SetActive (true);
	}

	public void ShowRewardButton()
	{
		if (refDailyBonusUIController != null) {
			refDailyBonusUIController.ActiveRewardImage ();
		}
	}

	public int CurrentGiftStatus()
	{
		return PlayerPrefs.GetInt ("CurrentGiftCollected", 0);		
	}

	public void RewardCollected(int reward)
	{
		PlayerPrefs.SetInt ("HasLogin", 0);

		int CurrentRewardStatus = PlayerPrefs.GetInt ("CurrentGiftCollected", 0);

		PlayerPrefs.SetInt ("CurrentGiftCollected", CurrentRewardStatus + 1);


		int TotalCash = PlayerPrefs.GetInt ("TotalCash", 0);



		TotalCash = TotalCash + reward;
		PlayerPrefs.SetInt ("TotalCash", TotalCash);

		TotalCash = PlayerPrefs.GetInt ("TotalCash", 0);


		// CurrentRewardStatus holds the value before the increment, so the seventh collection (old
		// value 6) writes 7 and then resets the counter to 0.
		if (CurrentRewardStatus >= 6) {
			PlayerPrefs.SetInt ("CurrentGiftCollected", 0);
		}

		// Update cash on TopBar canvas

		FindObjectOfType<TopBarUI> ().TotalCashUI ();

		// Reset time

		ResetTime ();

	  
	}

	public void ResetTime()
	{
		PlayerPrefs.SetString ("LoginDayTime", System.DateTime.Now.ToString ());		
	}
}
