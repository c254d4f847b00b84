/*
 * When a Player- or FighterPlayer-tagged collider enters, adds SpecificCarCash to UIManager's
 * pickup display, its run total and the stored cash. It then plays a sound and destroys the
 * pickup's whole root object.
 */
using UnityEngine;

public class MoneyPack : MonoBehaviour {
	UIManager uiManager;
	public int SpecificCarCash;
	// Use this for initialization
	void Start () {
		uiManager = FindObjectOfType<UIManager> ();
	}

	void OnTriggerEnter(Collider coll){
		if (coll.gameObject.tag.Equals ("Player") || coll.gameObject.tag.Equals("FighterPlayer")) {
			uiManager.setPickupMoney(SpecificCarCash);
			uiManager.TotalCashEarn = uiManager.TotalCashEarn + SpecificCarCash;
			uiManager.UICollectCash();
			Constants.SetTotalCash(SpecificCarCash);
			if(Singleton<GameController>.Instance.soundController != null){
				Singleton<GameController>.Instance.soundController.CashCollectSound();
			}
			Destroy (gameObject.transform.root.gameObject);
			print ("Cash Collect");
		}
	}
}
