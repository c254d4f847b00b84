/*
 * Race ranking and lap tracking through a ring of checkpoints held in cams. Start puts the
 * player's car at index 0 of AIcars, takes opponents from the end of totalAICars, and gives each
 * car checkpoint 0. Each Update turns a car's lap, checkpoint and distance into one progress
 * number and advances its checkpoints and laps. It then ranks the player into Const.position and
 * shows the wrong-way and lap labels. After the last lap it slows time to zero and spawns a finish
 * panel.
 */
using UnityEngine;
using UnityEngine.UI; 

public static class Const
{
	public static int NoOfOpponents;
    public static Vector3 positionCar;
	public static int position;
	public static int NoOfLaps=3;
}       
public class calculatePosition : MonoBehaviour {

	int[] position;
	public GameObject[] totalAICars;
	public GameObject[] cams;
	public GameObject[] AIcars;
	public GameObject[] playerCars;
	float[] camsDistance;
	int[] AICarsAssignedCameras;
	int[] CarsLaps;
	float[] CarsDistance;
	float CarsMinimumDistance;
	float totalLapDistance;

	public Text positionLabel;
	public Text lapsLabel;
	public Text wrongWay;
	public Text gameOverHealthLabel;

	float[] distanceFromCamera1Old;
	float[] distanceFromCamera2Old;
	float[] distanceFromCamera1new;
	float[] distanceFromCamera2new;
	float lapDistance;
	bool  decreaseTimeScale;
	int Damage;
	string GameOverReason;
	int totalLaps;
	bool gameOver;
	bool gamestart;
	float timeTillGameStart;
	public GameObject startGameButton;
	bool wrongWayActivate;
	public GameObject resetCar;
	GameObject  raceOverPanel;
	public GameObject[] counterSprites;

	GameObject gameOverUI;

	bool ButtonTriggered;

    public GameObject wrongWayImg;

	void GameOver (string reason)
	{
		gameOver = true;
		GameOverReason = reason;
		decreaseTimeScale = true;
	}

	// Use this for initialization
	void Start () {
        Time .timeScale = 1;
		totalLaps=Const.NoOfLaps;
		gameOver = false;
		decreaseTimeScale = false;
		Damage = 0;
		lapDistance = 1000;

		int i;
		positionLabel.text = "NA";
		// One slot per opponent plus the player; the PlayerPrefs key presentCar picks which player
		// car fills slot 0.
		AIcars = new GameObject[Const.NoOfOpponents+1];
        AIcars[0]= playerCars[UnityEngine.PlayerPrefs.GetInt("presentCar")] ;

        Const.positionCar=  AIcars[0].transform.position;

		for(i=0 ; i < Const.NoOfOpponents; i++)
		{
            // Opponents come from the end of totalAICars. With 5 cars and 2 opponents, slots 1 and
            // 2 take indices 4 and 3, and the loop below disables indices 0 to 2.
            AIcars[i + 1] = totalAICars[totalAICars.Length - (i + 1)];
        }
		for(i=0 ;i <totalAICars.Length-(AIcars.Length-1);i++)
		{
            totalAICars[i].SetActive(false);
		}
		position = new int[AIcars.Length];
		AICarsAssignedCameras = new int[AIcars.Length];
		CarsLaps=new int[AIcars.Length];
		camsDistance = new float[cams.Length];
		camsDistance [0] = 0;

		CarsDistance = new float[AIcars.Length];

		distanceFromCamera1Old = new float[AICarsAssignedCameras.Length];
		distanceFromCamera2Old = new float[AICarsAssignedCameras.Length];

		distanceFromCamera1new = new float[AICarsAssignedCameras.Length];
		distanceFromCamera2new = new float[AICarsAssignedCameras.Length];

		for (i = 0; i < AICarsAssignedCameras.Length; i++) {
			AICarsAssignedCameras [i] = 0;
			CarsLaps [i] = 0;
			// Old and new distances all start as the distance to checkpoint 0, the one every car
			// is first assigned.
			distanceFromCamera1Old [i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
			distanceFromCamera2Old [i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
			distanceFromCamera1new [i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
			distanceFromCamera2new [i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
		}
		float temp = 1000000;

		// Each checkpoint after the first is worth 1000, and a lap is 1000000 plus 1000 per
		// further checkpoint. Five checkpoints give 1004000, so one lap outweighs any checkpoint
		// progress.
		for(i=0;i<cams.Length-1;i++)
		{
			temp += lapDistance;
			camsDistance [i + 1] = 1000;
		}
		totalLapDistance = temp;
		gamestart = true;
		timeTillGameStart = Time.realtimeSinceStartup;
		ButtonTriggered = false;
		CarsMinimumDistance = -5;
		for (i = 0; i < counterSprites.Length; i++) {
			if (i == 0) {
				counterSprites[i].SetActive(true);
			} else {
				counterSprites[i].SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (gamestart) {
            positionLabel.text = "" + Const.position;


			if(decreaseTimeScale)
			{
				// Time.deltaTime is itself scaled, so the slowdown eases off as timeScale falls.
				// Below 0.25 it snaps to 0, and the panel for GameOverReason is created.
				Time.timeScale -= Time.deltaTime * 0.5f;
				if(Time.timeScale < 0.25f)
					Time.timeScale = 0;
				if(Time.timeScale==0)
				{
					if(GameOverReason == "CarDamage")
					{
						gameOverUI = (GameObject)Instantiate (Resources.Load ("FinishPanel")); 
						gameOverUI.transform.parent = GameObject.FindGameObjectWithTag ("menuUI").transform;
						gameOverUI.transform.localScale = new Vector3(0.6024096f,1,1);
						decreaseTimeScale = false;
					}
					else if(GameOverReason == "RaceOver")
					{
						// Damage is set to 0 in Start and nowhere else in this class, so this
						// stores 100.
						PlayerPrefs.SetInt("PlayerHealth",100 - this.Damage);
						raceOverPanel = (GameObject)Instantiate (Resources.Load ("GameFinishPanel")); 
						raceOverPanel.transform.parent = GameObject.FindGameObjectWithTag ("menuUI").transform;
						raceOverPanel.transform.localScale = new Vector3(0.6024096f,1,1);
						decreaseTimeScale = false;
					}
				}
			}
			if(!gameOver)
			{
				for(int i=0; i<CarsDistance.Length;i++)
				{
                    // Progress is laps × lap value + 1000 × checkpoint index − distance to that
                    // checkpoint. With 5 checkpoints, lap 1, checkpoint 2 and 30 units away, that
                    // is 1004000 + 2000 − 30 = 1005970.
                    CarsDistance[i] = CarsLaps [i]*totalLapDistance + camsDistance [AICarsAssignedCameras [i]]     
               *AICarsAssignedCameras [i]    -    Vector3.Distance(cams[AICarsAssignedCameras[i]].transform.position,AIcars[i].transform.position);

					distanceFromCamera1new[i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);

					if (AICarsAssignedCameras [i] < cams.Length - 1) {
						distanceFromCamera2new [i] = Vector3.Distance (cams [AICarsAssignedCameras [i] + 1].transform.position, AIcars [i].transform.position);
					} else {
						distanceFromCamera2new [i] = Vector3.Distance (cams [0].transform.position, AIcars [i].transform.position);
					}
					// A car moves on once it is within 150 units of its checkpoint, moving away
					// from it and closer to the next one. Leaving the last checkpoint wraps to 0
					// and counts a lap.
					if (distanceFromCamera1new [i] > distanceFromCamera1Old[i] && distanceFromCamera2new [i] < distanceFromCamera2Old[i] &&
						Vector3.Distance(cams [AICarsAssignedCameras[i]].transform.position,AIcars[i].transform.position) < 150f)
					{
						if (AICarsAssignedCameras [i] < cams.Length-1) {
							AICarsAssignedCameras [i]++;
						} else {
							AICarsAssignedCameras [i] = 0;
							CarsLaps [i]++;
						}
					}

					distanceFromCamera2Old[i] = distanceFromCamera2new[i];
					distanceFromCamera1Old[i] = distanceFromCamera1new[i];
				}

                float[] temp = new float[CarsDistance.Length];
                for (int a = 0; a < temp.Length; a++)
                    temp[a] = CarsDistance[a];



                // Exchange sort into descending order, so temp[0] is the leader's progress.
                for (int i = 0; i<temp.Length - 1; i++)
                {
                    for (int j = i + 1; j<temp.Length; j++)
                    {

                        if (temp[i] < temp[j])
                        {
                            float tempValue = temp[i];
                            temp[i] = temp[j];
                            temp[j] = tempValue;
                        }

                    }

                }


				for(int i=0;i<temp.Length;i++)
				{
                    for (int j=0; j<temp.Length;j++)
                    {
						if(CarsDistance[i]==temp[j])
						{
							// Equal progress values match more than one rank, so the last matching
							// rank wins.
							position[j] = i;
							if(i==0)
							{
								// The warning shows only when the player's progress has fallen
								// more than 1 below the reference, BRAKE is not 1, detection is
								// active, and 1 s of real time has passed since timeTillGameStart.
								if(CarsMinimumDistance - CarsDistance [i] > 1
								   && PlayerPrefs.GetInt("BRAKE") != 1 && wrongWayActivate == true)
								{
									if(Time.realtimeSinceStartup - timeTillGameStart > 1){
										wrongWay.text = "WrongWay";
										wrongWayImg.SetActive(true);
									}
									CarsMinimumDistance = CarsDistance[i];
								}
								else if(CarsMinimumDistance - CarsDistance [i] < -1)
								{
									// Forward progress of more than 1 hides the warning and
									// refreshes timeTillGameStart, from which both the 1 s and the
									// 10 s checks measure.
									timeTillGameStart = Time.realtimeSinceStartup;
									wrongWay.text = "";
									wrongWayImg.SetActive(false);
									CarsMinimumDistance = CarsDistance[i];
								}
								if(CarsLaps[i]>=totalLaps)
								{

									GameOver("RaceOver");

								}
								// The rank is 1-based: the player's index in the sorted order plus
								// one.
								Const.position = (j+1);
                                    lapsLabel.text =  "" + CarsLaps[0] + "/" + totalLaps;

                            }
						}

					}
				}

			}
			// Detection turns on after 10 s of real time since the last timeTillGameStart refresh;
			// realtimeSinceStartup ignores timeScale.
			if(wrongWayActivate == false && Time.realtimeSinceStartup - timeTillGameStart > 10)
			{
				wrongWayActivate = true;
			}
		}
	}
	void gameStart () 
	{
		// The flag keeps repeat calls from resetting the timestamp.
		if(ButtonTriggered == false)
		{
			timeTillGameStart = Time.realtimeSinceStartup;
			ButtonTriggered = true;
		}
	}
}
