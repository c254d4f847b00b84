/*
 * Sets up a mission scene and spawns enemies in waves. Awake adds the selected level's configured
 * counts for each type to running totals and spawns the first wave at the mission's waypoint
 * offset. Each GenerateEnemy call spawns all remaining enemies of the first non-empty type. Once
 * every total is zero it announces completion and calls GameCompleted five seconds later. Start
 * sets music, skybox, light and texture for the selected mission.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameSceneController: MonoBehaviour
{
	public int[] TotalNoOfEnemiesInEachLevel;
	public int[] TotalTimeToCompleteLevel;

	private List<Transform> WayPointList;
	public RCCAIWaypointsContainer rccWayPointContainer;
	RCCAICarController rccAICarController;
	public GameObject EnemyPrefab;

	[Serializable]
	public class MissionProgression
	{
		/// <summary>
		/// Configured enemy counts per type; the private totals below hold how many are left to
		/// spawn.
		/// </summary>
		public int A;
		public int B;
		public int C;
		public int D;
		public int E;

		private int a_val=0;
		private int b_val=0;
		private int c_val=0;
		private int d_val=0;
		private int e_val=0;

		/// <summary>
		/// Each Set adds val to its total, so a negative val subtracts.
		/// </summary>
		public void SetA(int val){a_val = a_val + val;}
		public int GetA(){return a_val;}
		public void SetB(int val){b_val = b_val + val;}
		public int GetB(){return b_val;}
		public void SetC(int val){c_val = c_val + val;}
		public int GetC(){return c_val;}
		public void SetD(int val){d_val = d_val + val;}
		public int GetD(){return d_val;}
		public void SetE(int val){e_val = e_val + val;}
		public int GetE(){return e_val;}

	};

	public MissionProgression[] MP;
	private GameObject enemyObj;


	void SetEnemyValue()
	{
		// SelectedLevel is 1-based. A second call would add the configured counts again, so this
		// runs only from Awake.
		levelNo = Singleton<GameController>.Instance.SelectedLevel - 1;

		MP[levelNo].SetA( MP[levelNo].A);
		MP[levelNo].SetB( MP[levelNo].B);
		MP[levelNo].SetC( MP[levelNo].C);
		MP[levelNo].SetD( MP[levelNo].D);
		MP[levelNo].SetE( MP[levelNo].E);

	}

	private void Awake(){
		levelNo = 0;
		WayPointList = rccWayPointContainer.waypoints;
		SetEnemyValue ();
		GenerateEnemy (EnemySpowningPoint ());
	}



	/// <summary>
	/// Size of the current wave; GenerateEnemy returns without spawning while it is not 0.
	/// </summary>
	public int enemyWaveCount=0;
	[HideInInspector]public UIManager uiManager;
	int levelNo;
	//For environment...
	public Material[] skyboxList;
	public Texture[] Env_Textures;
	public Light directionalLight;
	public Color32[] lightList;
	//For environment...

	public Transform[] MissionWisePlayerPosition;
	public int[] MissionWiseEnemyPosition;

	private void Start(){
		uiManager=FindObjectOfType<UIManager>();

		if(Singleton<GameController>.Instance.soundController!=null){
			Singleton<GameController>.Instance.soundController.PlayIngameMusic();
		}

		// set environment
		SetEnvironment();
		// SelectedMission is 1-based, and the texture, skybox, light and position arrays are all
		// indexed by it minus one.
		Environment.mainTexture = Env_Textures[Singleton<GameController>.Instance.SelectedMission-1];
	}

	int EnemySpowningPoint(){
		int waypointIndex = MissionWiseEnemyPosition[Singleton<GameController> .Instance .SelectedMission -1];
		return waypointIndex;
	}

	public void PlayerInitialize(){
		int selectedVehicle = Singleton<GameController>.Instance.SelectedVehicle;
		Transform trans=MissionWisePlayerPosition[Singleton<GameController>.Instance.SelectedMission-1];
		// SelectedVehicle is used directly as a 0-based index into the UIManager's player list.
		GameObject PlayerPrefObj=Instantiate(uiManager.PlayerList[selectedVehicle].gameObject);
		PlayerPrefObj.transform.position=trans.position;
		PlayerPrefObj.transform.localEulerAngles=trans.localEulerAngles;
	}

	public int GetTotalTargetTokill()
	{
		return TotalNoOfEnemiesInEachLevel [levelNo];
	}

	public int GetTotalTimeTokill()
	{
		return TotalTimeToCompleteLevel [levelNo];
	}

	// Method to generate the enemies one by one
	public void GenerateEnemy(int wayPointIndex)
	{
		int Enemies = 0;
		if (enemyWaveCount != 0)
			return;
		
		// Types drain in order from A to E. With totals A=2 and B=3, this call spawns two A
		// enemies, and a later call spawns the three B enemies once the wave count is back at 0.
		if (MP [levelNo].GetA () != 0) {
			Enemies = MP [levelNo].GetA ();
			int spawned = EnemyInstantiate (Enemies, wayPointIndex, "A");
			MP [levelNo].SetA (-spawned);
			enemyWaveCount=spawned;
		}
		else if (MP [levelNo].GetB () != 0) {
			Enemies = MP [levelNo].GetB ();
			int spawned = EnemyInstantiate (Enemies, wayPointIndex, "B");
			MP [levelNo].SetB (-spawned);
			enemyWaveCount=spawned;
		}
		else if (MP [levelNo].GetC () != 0) {
			Enemies = MP [levelNo].GetC ();
			int spawned = EnemyInstantiate (Enemies, wayPointIndex, "C");
			MP [levelNo].SetC (-spawned);
			enemyWaveCount=spawned;
		}
		else if (MP [levelNo].GetD () != 0) {
			Enemies = MP [levelNo].GetD ();
			int spawned = EnemyInstantiate (Enemies, wayPointIndex, "D");
			MP [levelNo].SetD (-spawned);
			enemyWaveCount=spawned;
		}
		else if (MP [levelNo].GetE () != 0) {
			Enemies = MP [levelNo].GetE ();
			int spawned = EnemyInstantiate (Enemies, wayPointIndex, "E");
			MP [levelNo].SetE (-spawned);
			enemyWaveCount=spawned;
		}
		else {
			uiManager.EndingMsg("All Suspects are Apprehended!","Check this is not allowed");
			Singleton<GameController>.Instance.isGameCompleted=true;
			Invoke("LevelCompleted",5);
		}
	}

	void LevelCompleted(){
		uiManager.GameCompleted ();
	}

	// Method to enstanciate the enemies
	private int EnemyInstantiate(int numEnemy, int wayPointIndex, string behavior)
	{
		int spawned=0;
		int inc = 0;
		for (int i = 0; i < numEnemy; i++) {
			enemyObj = Instantiate (EnemyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			rccAICarController = enemyObj.GetComponent<RCCAICarController> ();
			// SetBehavior sets the type and cash price before the enemy starts.
			enemyObj.GetComponent<EnemyController> ().SetBehavior (behavior);

			// inc equals i, so each enemy sits 2·i waypoints past the prefab's start waypoint plus
			// the offset. With start 0, offset 4 and three enemies, they take waypoints 4, 6 and
			// 8.
			inc = i;
			enemyObj.transform.position = WayPointList [rccAICarController.currentWaypoint + i + wayPointIndex + inc].transform.position;
			enemyObj.transform.localEulerAngles = WayPointList [rccAICarController.currentWaypoint + i + wayPointIndex + inc].transform.localEulerAngles;

			// The AI continues from the offset plus 2·i, dropping the prefab's start waypoint;
			// WayPointList must reach the last index or this throws.
			rccAICarController.currentWaypoint = wayPointIndex + i+inc;
			spawned++;
		}
		return spawned; // return enemy obj created so far to remove it from mission dictionary.
	}

	public Material Environment;
	void SetEnvironment(){
		RenderSettings.skybox = skyboxList[Singleton<GameController>.Instance.SelectedMission-1];
		directionalLight.color = lightList[Singleton<GameController>.Instance.SelectedMission-1];
	}
}
