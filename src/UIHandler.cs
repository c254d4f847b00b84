/*
 * Holds references to the menu panels and back buttons so that menu scripts, which find it with
 * FindObjectOfType, can switch them on and off.
 */
using UnityEngine;

public class UIHandler : MonoBehaviour {

	public GameObject mainMenuPanel;
	public GameObject missionSelectionPanel,vehicleSelectionPanel,missileScreenUI;

	public GameObject backExitBtn,backMissionSelectionBtn,backSpin,backVehicleScreenBtn,backMissileScreenBtn,backInapp;
	public GameObject backMoreGame;

}
