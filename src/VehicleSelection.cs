/*
 * Runs the vehicle picker. Start seeds purchase flags on first run, then draws the buy/race state,
 * the coin total and the stats for vehicle 0. The arrow buttons wrap ArrowCounter over vehicleList
 * and show only the matching vehicle and stats panel; VehiclePriceUI then refreshes the price, the
 * lock state and GameController.SelectedVehicle. Buying opens a GenericPopUp to confirm or to
 * report too little cash. Back and race go through waitforSound, which fades and switches
 * UIHandler panels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VehicleSelection : MonoBehaviour {

	public GameObject parent;
	UIHandler uiHandler;
	IntegrationManager integrationManager;
	public GameObject BuyBtn;
	public GameObject price_txt;
	public GameObject raceBtn;
	public GameObject lockImg;
	public GameObject popUp;
	[HideInInspector]
	public int ArrowCounter;
	public GameObject[] vehicleStatsList;
	public GameObject[] vehicleList;
	public int[] vehiclePrice_val; 
	public Text totalcoin_txt;
	void Start () {
		ArrowCounter = 0;
		uiHandler = FindObjectOfType<UIHandler> ();
		integrationManager = FindObjectOfType<IntegrationManager> ();
		InitVehicle ();
		VehicleUI ();
		TotalCoinsUI ();
		VehicleStats();
		IntegrationManager.Instance.UpdateAnalytics("Vehicle Selection Screen");
	}

	public void TotalCoinsUI () {
			totalcoin_txt.GetComponent<Text>().text = ""  + Constants.GetTotalCash();
	}

	void InitVehicle(){
		// Seeds flags only when none of keys 0 to 4 exist: vehicle 0 gets 0 (owned, shown with the
		// race button) and vehicles 1 to 4 get 1 (locked). Once any of these keys exists, nothing
		// is written.
		if (!PlayerPrefs.HasKey ("VehicleBuy_" + 0) && !PlayerPrefs.HasKey ("VehicleBuy_" + 1) && !PlayerPrefs.HasKey ("VehicleBuy_" + 2) && !PlayerPrefs.HasKey ("VehicleBuy_" + 3) && !PlayerPrefs.HasKey ("VehicleBuy_" + 4)) {
			PlayerPrefs.SetInt ("VehicleBuy_" + 0, 0);
			PlayerPrefs.SetInt ("VehicleBuy_" + 1, 1);
			PlayerPrefs.SetInt ("VehicleBuy_" + 2, 1);
			PlayerPrefs.SetInt ("VehicleBuy_" + 3, 1);
			PlayerPrefs.SetInt ("VehicleBuy_" + 4, 1);
		}
	}

	public void LeftArrowPressed(){
		if(Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.ButtonClick();

		// Wraps left: with 5 vehicles, the counter goes from 0 to 5, and the decrement below gives
		// 4.
		if (ArrowCounter == 0)
			ArrowCounter = vehicleList.Length;

		// Every vehicle is hidden before the new one is shown, so exactly one stays active.
		for (int i = 0; i < vehicleList.Length; i++) {
			vehicleList [i].SetActive (false);
		}
		ArrowCounter--;
		vehicleList [ArrowCounter].SetActive (true);
		VehicleStats();
		VehiclePriceUI ();
	}

	public void RightArrowPressed(){
		if(Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.ButtonClick();

		// Wraps right: with 5 vehicles, the counter goes from 4 to -1, and the increment below
		// gives 0.
		if (ArrowCounter == vehicleList.Length - 1)
			ArrowCounter = -1;
		
		for (int i = 0; i < vehicleList.Length; i++) {
			vehicleList [i].SetActive (false);
		}
		ArrowCounter++;
		
		vehicleList [ArrowCounter].SetActive (true);
		VehicleStats();
		VehiclePriceUI ();
	}

	public void VehicleUI () {
		// Flag 0 means owned: race on, buy and lock off. PlayerPrefs.GetInt returns 0 for a
		// missing key, so a vehicle with no key also counts as owned.
		if (PlayerPrefs.GetInt ("VehicleBuy_" + ArrowCounter) == 0) {
			BuyBtn.SetActive (false);
			raceBtn.SetActive (true);
			lockImg.SetActive (false);
		} else {
			BuyBtn.SetActive (true);
			lockImg.SetActive (true);
			raceBtn.SetActive (false);
		}
	}

	public void VehicleStats () {

		// Hides every stats panel, then shows the one for the current index.
		for (int i = 0; i < vehicleStatsList.Length; i++) {
			vehicleStatsList [i].SetActive (false);
		}
		vehicleStatsList [ArrowCounter].SetActive (true);
	}

	public void VehiclePriceUI () {
		price_txt.GetComponent<Text> ().text = "" + vehiclePrice_val [ArrowCounter];
		print ("vehicle Price " + vehiclePrice_val[ArrowCounter]);
		VehicleUI ();
		VehicleStats ();
		// The vehicle shown becomes the selection on every arrow step, whether or not it is owned.
		Singleton<GameController>.Instance.SelectedVehicle = ArrowCounter;
		print ("SelectedVehicle " + PlayerPrefs.GetInt ("SelectedVehicle"));
	}
	
	public void VehiclePurchasedPressed(){
		if(Constants.isSoundOn()){
			if(Singleton<GameController>.Instance.soundController != null)
				Singleton<GameController>.Instance.soundController.ButtonClick();
		}
		int vehicleNum = ArrowCounter;
		// Only locked vehicles (flag 1) open a popup; pressing this for an owned vehicle does
		// nothing.
		if (PlayerPrefs.GetInt("VehicleBuy_" + vehicleNum) == 1) {
			// A price equal to the cash total is enough: a price of 500 against 500 cash opens the
			// confirmation.
			if (vehiclePrice_val [vehicleNum] <= Constants.GetTotalCash ()) {
				GameObject popup = Instantiate (popUp) as GameObject;
				// The fourth argument carries the vehicle index as text, for example Vehicle_2 for
				// index 2.
				popup.GetComponent<GenericPopUp>().setPopUp("CONFIRMATION", "Are You Sure?", "yes", "Vehicle_" + vehicleNum);
				// SetParent with false keeps the prefab's local layout under the parent rather
				// than its world position.
				popup.transform.SetParent(parent.transform, false);
			} else {
				GameObject popup = Instantiate (popUp) as GameObject;
				popup.GetComponent<GenericPopUp>().setPopUp("NOT ENOUGH CASH", "Go to store to buy cash.", "Store", "StoreButton");
				popup.transform.SetParent(parent.transform, false);
			}
		}
	}

	public void BackBtnPressed () {
		StartCoroutine(waitforSound(1));
		IntegrationManager.Instance.UpdateAnalytics("VehicleSelection Button");
	}

	public void PlayBtnPressed () {
		StartCoroutine(waitforSound(2));
		IntegrationManager.Instance.UpdateAnalytics("VehicleSelection Race Button");
	}

	IEnumerator waitforSound(int id){
		if(Constants.isSoundOn()){
			if(Singleton<GameController>.Instance.soundController != null)
				Singleton<GameController>.Instance.soundController.ButtonClick();
		}
		yield return new WaitForSeconds(0.05f);
		switch(id){
		// Id 1 fades, then returns to mission selection and shows that screen's back button.
		case 1:
			if(Singleton<GameController>.Instance.soundController != null){
				Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
				Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0.0f;
				// Waits for the duration BeginFade returns before switching panels.
				float fadeTime = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
				yield return new WaitForSeconds(fadeTime);
				Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;
			}
		
			uiHandler.vehicleSelectionPanel.SetActive(false);
			uiHandler.missionSelectionPanel.SetActive(true);
			uiHandler.backVehicleScreenBtn.SetActive(false);
			uiHandler.backMissionSelectionBtn.SetActive(true);
			Resources.UnloadUnusedAssets();

			break;
		// Id 2 fades the same way, then opens the missile screen with its own back button.
		case 2:
			if(Singleton<GameController>.Instance.soundController != null){
				Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
				Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0.0f;
				float fadeTime2 = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
				yield return new WaitForSeconds(fadeTime2);
				Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;
			}
		
			uiHandler.vehicleSelectionPanel.SetActive(false);
			uiHandler.missileScreenUI.SetActive(true);
			uiHandler.backVehicleScreenBtn.SetActive(false);
			uiHandler.backMissileScreenBtn.SetActive(true);
			Resources.UnloadUnusedAssets();
			break;
		}
	}
}
