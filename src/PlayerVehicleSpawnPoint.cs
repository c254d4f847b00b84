/*
 * Exposes its GameObject's transform as a spawn pose through world and local position and rotation
 * getters. PlayerInputCtrl finds it by type and places a respawned fighter at getPosition and
 * getRotation.
 */
using UnityEngine;

/* Spawn Point Find:
 
 PlayerVehicleSpawnPoint SpawnP = FindObjectOfType<PlayerVehicleSpawnPoint>();
then:   SpawnP.getPosition(); OR   SpawnP.getRotation();
 
 
 */

public class PlayerVehicleSpawnPoint : MonoBehaviour {
	
	public PlayerVehicleSpawnPoint()
    {
      
    }
	void Start () {
	
	}

	void Update () {
	
	}
	
	public Vector3 getPosition()
	{
		return transform.position;
	}
	public Vector3 getLocalPosition()
	{
		return transform.localPosition;
	}

	public Quaternion getRotation()
	{
		return transform.rotation;
	}
	public Quaternion getLocalRotation()
	{
		return transform.localRotation;
	}


}
