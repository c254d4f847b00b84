/*
 * Store panel. The back handler plays a click if a sound controller exists, hides the panel and
 * its back button, and shows the camera object; purchases pass the product ID to
 * IntegrationManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppScreenUI : MonoBehaviour {

	public GameObject backBtn;
	public GameObject cam;
	public Text[] pricetxt;
	// Use this for initialization
	void Start () {
		SetServerValues();
	}
	
	private void SetServerValues()
	{
	}

	public void BackBtn(){
		if(Singleton<GameController>.Instance.soundController != null){
			Singleton<GameController>.Instance.soundController.ButtonClick();
		}
		gameObject.SetActive(false);
		backBtn.SetActive(false);
		cam.SetActive(true);
	}

	public void PurchaseConsumable(string InAppID)
	{
		#region FOR Android & iOS USE
		IntegrationManager.Instance.Purchase_Consumable(InAppID);
		#endregion

	}
}
