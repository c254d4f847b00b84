/*
 * Missile shop screen. Each pack button compares a price from missilePackList with stored cash and
 * opens either a confirmation popup naming the pack or a store popup under parent. Back and Play
 * run waitforSound, which plays a click, waits briefly, then either fades back to vehicle
 * selection or starts an async load of the gameplay scene. Update mirrors that load's progress
 * into progressSlider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MissileScreenUI : MonoBehaviour{

	public GameObject loadingUI;
	UIHandler uiHandler;
	public GameObject popUp, parent;
	/// <summary>
	/// Prices by pack index. MissilePack, MissilePack2 and MissilePack3 read indices 0, 1 and 2 and
	/// pass the keys MissilePack0 to MissilePack2 to the popup.
	/// </summary>
	public int[] missilePackList;
	public int[] missilePackSize;

	public Scrollbar progressSlider;

	/// <summary>
	/// Null until Play starts the scene load; Update only moves the slider once it is set.
	/// </summary>
	private AsyncOperation ap;

	// Use this for initialization
	void Start () {
		uiHandler = FindObjectOfType<UIHandler> ();
	}
	
	public void BackBtn () {
		StartCoroutine (waitforSound(1));

		// The interstitial is requested right away, while the coroutine is still waiting on the
		// fade.
		IntegrationManager.Instance.ShowAdmobInterstetials();
	}

	public void PlayBtn () {		
		StartCoroutine (waitforSound(2));
	}

	public void MissilePack () {
		if (Singleton<GameController>.Instance.soundController != null) {
			Singleton<GameController>.Instance.soundController.ButtonClick();
		}

		// A price equal to the current cash still counts as affordable.
		if (missilePackList [0] <= Constants.GetTotalCash()) {
			GameObject ref_popup = (GameObject)Instantiate (popUp);
			ref_popup.GetComponent<GenericPopUp> ().setPopUp ("CONFIRMATION", "Are You Sure?", "yes", "MissilePack0");		
			// worldPositionStays false keeps the popup's prefab layout relative to the new parent.
			ref_popup.transform.SetParent (parent.transform, false);
		} else {
			GameObject ref_popup = (GameObject)Instantiate (popUp);
			ref_popup.GetComponent<GenericPopUp> ().setPopUp ("NOT ENOUGH CASH", "Buy cash.", "Store", "StoreButton");		
			ref_popup.transform.SetParent (parent.transform, false);
		}
	}

	public void MissilePack2 () {
		if (Singleton<GameController>.Instance.soundController != null) {
			Singleton<GameController>.Instance.soundController.ButtonClick();
		}

		if (missilePackList [1] <= Constants.GetTotalCash()) {
			GameObject ref_popup = (GameObject)Instantiate (popUp);
			ref_popup.GetComponent<GenericPopUp> ().setPopUp ("CONFIRMATION", "Are You Sure?", "yes", "MissilePack1");		
			ref_popup.transform.SetParent (parent.transform, false);
		} else {
			GameObject ref_popup = (GameObject)Instantiate (popUp);
			ref_popup.GetComponent<GenericPopUp> ().setPopUp ("NOT ENOUGH CASH", "Buy cash.", "Store", "StoreButton");		
			ref_popup.transform.SetParent (parent.transform, false);
		}
	}
	public void MissilePack3 () {
		if (Singleton<GameController>.Instance.soundController != null) {
			Singleton<GameController>.Instance.soundController.ButtonClick();
		}

		if (missilePackList [2] <= Constants.GetTotalCash()) {
			GameObject ref_popup = (GameObject)Instantiate (popUp);
			ref_popup.GetComponent<GenericPopUp> ().setPopUp ("CONFIRMATION", "Are You Sure?", "yes", "MissilePack2");		
			ref_popup.transform.SetParent (parent.transform, false);
		} else {
			GameObject ref_popup = (GameObject)Instantiate (popUp);
			ref_popup.GetComponent<GenericPopUp> ().setPopUp ("NOT ENOUGH CASH", "Buy cash.", "Store", "StoreButton");		
			ref_popup.transform.SetParent (parent.transform, false);
		}
	}

	// Update is called once per frame
	void Update () {
		if (ap != null) {
			progressSlider.size = ap.progress;
		}
	}

	IEnumerator waitforSound(int id) {
		if (Singleton<GameController>.Instance.soundController != null) {
			Singleton<GameController>.Instance.soundController.ButtonClick();
		}
		// Short gap between the click sound and the screen change.
		yield return new WaitForSeconds (0.05f);			
		switch(id){
		case 1:
			Singleton<GameController>.Instance.soundController.GetComponent<Fading> ().enabled = true;
			Singleton<GameController>.Instance.soundController.GetComponent<Fading> ().alpha = 0;
			// Alpha is reset to 0 before BeginFade(1), whose return value is how long to wait
			// before the panels are swapped and Fading is switched off again.
			float fadeTime = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
			yield return new WaitForSeconds(fadeTime);
			Singleton<GameController>.Instance.soundController.GetComponent<Fading> ().enabled = false;
			uiHandler.missileScreenUI.SetActive (false);
			uiHandler.vehicleSelectionPanel.SetActive (true);
			uiHandler.backMissileScreenBtn.SetActive (false);
			uiHandler.backVehicleScreenBtn.SetActive (true);
			Resources.UnloadUnusedAssets ();
			break;
		case 2:
			if (Singleton<GameController>.Instance.soundController != null) {
				Singleton<GameController>.Instance.soundController.StopMusic();
			}
		
			loadingUI.SetActive (true);
			// Stored so Update can show the load progress, which runs from 0 to 1 on the scrollbar
			// size.
			ap = SceneManager.LoadSceneAsync("GamePlayScene");
			IntegrationManager.Instance.ShowAdmobInterstetials ();
			Resources.UnloadUnusedAssets ();
			break;
		}
	}
}
