/*
 * Runs an end-of-play camera sequence. _startAction hides the main-tagged camera, puts
 * ActionCamera at its position and shows it. FixedUpdate then slows game time toward
 * desiredTimeScale, moves the camera toward the chosen point and keeps it aimed at target.
 * resetCamera restores the main camera and normal timing, so it must come after _startAction sets
 * cameraObj.
 */
using UnityEngine;

public class ActionCameraOnEnd : MonoBehaviour {
	public bool StartAction = false;
	public bool isGameOver = false;
	public float speedOfCameraMove = 10.0f;
	public Transform[] points;
	public Transform target;
	public float desiredActionTime = 2.0f;
	public float desiredTimeScale = 0.2f;
	public GameObject ActionCamera;
	public int index;
	public bool RandomizeAction = false;
	public float gameTimeActual;
	public float actionStartTime;
	public float differenceOfTime;
	GameObject cameraObj;
	public bool isReached = false;


	void Start() {
		if (RandomizeAction == true) 
		{
			// The integer overload excludes the maximum, so index falls in 0..points.Length-1.
			index = Random.Range(0, points.Length);
		}	
		Time.timeScale = 1f;
	}
	public void _startAction(string _typeOfAction) 
	{ 
		transform.parent = null;
		StartAction = true;
		if (_typeOfAction.Equals("GameOver")) 
		{
			isGameOver = true;
			
		} else if (_typeOfAction.Equals("GameUp")) {
			isGameOver = false;
		}
		
		cameraObj = GameObject.FindGameObjectWithTag("MainCamera");
		Vector3 oldCameraPos = new Vector3(cameraObj.transform.position.x, cameraObj.transform.position.y, cameraObj.transform.position.z);
		ActionCamera.transform.position = oldCameraPos;
		ActionCamera.SetActive(true);
		speedOfCameraMove = 0.5f;
		actionStartTime = Time.realtimeSinceStartup;
		cameraObj.SetActive(false);
		
		
	}
	public void resetCamera() 
	{
		
		StartAction =false;
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02F;
		ActionCamera.SetActive(false);
		cameraObj.SetActive(true);

	}

	void FixedUpdate() 
	{
		if (StartAction) 
		{

			gameTimeActual = Time.realtimeSinceStartup;
			differenceOfTime = gameTimeActual - actionStartTime;
			if (target!= null) 
			{
				ActionCamera.transform.LookAt(target);
			}

			if (Time.timeScale > desiredTimeScale) 
			{
				// Time.deltaTime is scaled, so each step removes less as the scale drops.
				Time.timeScale -= Time.deltaTime /2;


			}
			if (ActionCamera.transform.position.x != points[index].position.x) 
			{
				// Move our position a step closer to the target.
				ActionCamera.transform.position = Vector3.MoveTowards(ActionCamera.transform.position, points[index].position, speedOfCameraMove * Time.timeScale);
			} 
			
			
			// Real time is used so slow motion does not stretch the sequence; with defaults it
			// ends 4 seconds after starting.
			if (differenceOfTime >= desiredActionTime + 2.0f) 
			{
				StartAction = false;
				Time.timeScale =1f;
			}
			
			// Keeps physics steps proportional to the scale, e.g. 0.2 gives 0.004 seconds.
			Time.fixedDeltaTime = 0.02F * Time.timeScale ;	
		}
	}
}
