using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health bar over a character, shown with the camera the player currently uses.
/// </summary>
public class EnemyLocator : MonoBehaviour {

	public Image healthBar;
	public Camera mainCamera;

	public void updateBarValue(float value){
		healthBar.fillAmount = value;
	}

	public void DestroyHealthBar(){
		Destroy(healthBar.gameObject);
	}

	public void changeMainCamera(Camera cam){
		mainCamera = cam;
	}
}
