/*
 * Trigger listener. Entering a CarPicker zone tells the scene's PlayerInputCtrl that a car can be
 * picked, and leaving the zone clears that. Entering an EndPoint completes the game through
 * UIManager and deactivates that end point.
 */
using UnityEngine;

public class Detection : MonoBehaviour 
{
	public PlayerInputCtrl inputCTRL;

	public AudioClip PickUpSound;

	void OnEnable()
	{
		inputCTRL = FindObjectOfType<PlayerInputCtrl> ();
	}

	void OnTriggerEnter(Collider Coll)
	{
		if (Coll.gameObject.tag == "CarPicker") {
			inputCTRL.CarPicker (true);
			Debug.Log ("Detect Car...");
		}

		if(Coll.gameObject.tag == "EndPoint")
		{
			UIManager MyUIManager = FindObjectOfType<UIManager>();
			MyUIManager.GameCompleted();
			// Deactivating the end point stops it from completing the game a second time.
			Coll.gameObject.SetActive(false);
		}
	}

	void OnTriggerExit(Collider Coll)
	{
		if (Coll.gameObject.tag == "CarPicker" && inputCTRL) {
			inputCTRL.CarPicker (false);
			Debug.Log ("Detect car fail...");
		}
	}
}
