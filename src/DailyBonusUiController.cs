/*
 * Drives the seven-day bonus panel. On Awake it finds the CheckDailyBonuns instance, labels and
 * disables every day's button and marks the days already collected. ActiveRewardImage later
 * enables the button for the current gift index. Each day's handler passes its amount to
 * CheckDailyBonuns.RewardCollected, marks and disables its button, and then plays a coin effect
 * and sound. RewardImages and RewardAmount are read by a shared index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DailyBonusUiController : MonoBehaviour {

	CheckDailyBonuns refCheckDailyBonus;

	public List<Button> RewardImages;

	public List<int> RewardAmount;

	public GameObject CoinsEffect;

	public AudioClip CoinSound;



	// Use this for initialization
	void Start () {
	
	}

	void Awake()
	{
		refCheckDailyBonus = FindObjectOfType<CheckDailyBonuns>();

		if (refCheckDailyBonus != null) {

			int CurrentGift = refCheckDailyBonus.CurrentGiftStatus ();

			// The loop is fixed at seven, so both lists need at least seven entries or it throws;
			// child 1 of each button holds the amount Text.
			for(int i = 0; i < 7; i++)
			{
				
					RewardImages [i].interactable = false;
					RewardImages [i].gameObject.transform.GetChild (1).gameObject.GetComponent<Text> ().text = "X" + RewardAmount [i];


			}


			if (CurrentGift != 0) {
				
				// Child 0 is the same marker each day's handler activates on collection; with
				// CurrentGift 3, the first three buttons show it.
				for (int j = 0; j < CurrentGift; j++)
					RewardImages [j].gameObject.transform.GetChild (0).gameObject.SetActive (true);
			}

		
		
		
		}
		
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void ClosePress()
	{
		this.gameObject.SetActive (false);
	}

	// For Day 1
	public void RewardCollected_Day1()
	{
		refCheckDailyBonus.RewardCollected (RewardAmount [0]);

		RewardImages [0].gameObject.transform.GetChild (0).gameObject.SetActive (true);
		RewardImages [0].interactable = false;

		ShowCoins_Effect_And_Sound(0);

	}

	// For Day 2
	public void RewardCollected_Day2()
	{
		refCheckDailyBonus.RewardCollected (RewardAmount [1]);


		RewardImages [1].gameObject.transform.GetChild (0).gameObject.SetActive (true);
		RewardImages [1].interactable = false;

		ShowCoins_Effect_And_Sound(1);	

	

	}

	// For Day 3
	public void RewardCollected_Day3()
	{
		refCheckDailyBonus.RewardCollected (RewardAmount [2]);

		RewardImages [2].gameObject.transform.GetChild (0).gameObject.SetActive (true);
		RewardImages [2].interactable = false;

		ShowCoins_Effect_And_Sound(2);

	}

	// For Day 4
	public void RewardCollected_Day4()
	{
		refCheckDailyBonus.RewardCollected (RewardAmount [3]);

		RewardImages [3].gameObject.transform.GetChild (0).gameObject.SetActive (true);
		RewardImages [3].interactable = false;

		ShowCoins_Effect_And_Sound(3);
	}

	// For Day 5
	public void RewardCollected_Day5()
	{
		refCheckDailyBonus.RewardCollected (RewardAmount [4]);

		RewardImages [4].gameObject.transform.GetChild (0).gameObject.SetActive (true);
		RewardImages [4].interactable = false;

		ShowCoins_Effect_And_Sound(4);
		
	}

	// For Day 6
	public void RewardCollected_Day6()
	{
		refCheckDailyBonus.RewardCollected (RewardAmount [5]);

		RewardImages [5].gameObject.transform.GetChild (0).gameObject.SetActive (true);
		RewardImages [5].interactable = false;

		ShowCoins_Effect_And_Sound(5);
		
	}

	// For day 7
	public void RewardCollected_Day7()
	{
		refCheckDailyBonus.RewardCollected (RewardAmount [6]);


		RewardImages [6].gameObject.transform.GetChild (0).gameObject.SetActive (true);
		RewardImages [6].interactable = false;

		ShowCoins_Effect_And_Sound(6);
	}

	public void ShowCoins_Effect_And_Sound(int id)
	{
		// The effect is spawned at the panel, then parented and moved onto the day's button,
		// turned to -180 on Y, and removed after two seconds.
		GameObject coins = Instantiate (CoinsEffect, this.transform.position, Quaternion.identity) as GameObject;

		coins.transform.parent = RewardImages [id].transform;

		coins.transform.position = RewardImages [id].transform.position;

	
		coins.transform.eulerAngles = new Vector3 (0f, -180f, 0f);

		FindObjectOfType<SoundController> ().audioOthers.PlayOneShot (CoinSound);

		Destroy (coins, 2);
	
	}

	public void ActiveRewardImage()
	{
		int CurrentGift = refCheckDailyBonus.CurrentGiftStatus ();
		// CurrentGift counts collected days in the cycle, so it indexes the next day; after six
		// collections it is 6, the seventh button.
		RewardImages [CurrentGift].interactable = true;
	}
}
