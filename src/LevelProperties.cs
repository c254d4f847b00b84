/*
 * Sets up one playable level. On Awake it finds the player input controller and UI manager,
 * registers itself with the manager, sums the configured enemy counts, places the player as a
 * fighter or a vehicle, and starts the spawning coroutines. Enemy vehicles spawn first on their
 * waypoint paths, and fighters follow from SpwanVehicle, from Awake when there are no vehicles, or
 * later through spawnFightersNow. When IsCrowded is set, SpawnEnemies places the danger fighters
 * at random human spawn points, one per frame. Start opens the tutorial step that matches the
 * mission handler's LevelNo.
 */
using UnityEngine;
using System.Collections;

public class LevelProperties : MonoBehaviour
{
    /// <summary>
    /// Holds the player's selected vehicle index and, after VehicleSetup, the spawned vehicle
    /// instance, renamed to Name.
    /// </summary>
    public PlayerSetting PlayerVehicle;
    public GameObject Vehicle_Enemy_Prefab;
    public GameObject Fighter_Enemy_Prefab;
    /// <summary>
    /// Returned unchanged by getLevelTime; nothing in this class counts it down.
    /// </summary>
    public float LevelTime; 
    public Transform EnemySpawnPoint;
    /// <summary>
    /// Found in Awake; VehicleSetup takes the player prefab from its PlayerList, and Start opens
    /// tutorial steps through it.
    /// </summary>
    UIManager manager;

    /// <summary>
    /// Overwritten in Awake with the length of VehicleEnemies, so any inspector value is replaced.
    /// </summary>
    public int totalEnemyVehicle;
    public EnemyVehicles[] VehicleEnemies;

    /// <summary>
    /// Awake adds the sum of every FighterEnemies Count to this field, so it must start at zero for
    /// the total to match the configured counts.
    /// </summary>
    public int totalFighters;
    /// <summary>
    /// When false, Spwan exits at once and no regular fighters appear, though totalFighters still
    /// counts them.
    /// </summary>
    public bool IsSpawnFighterEnemies;
    public EnemyFighters[] FighterEnemies;

    /// <summary>
    /// NavMeshAgent on this object, used only to calculate paths in SpawnPoliceVehicle.
    /// </summary>
    NavMeshAgent Spawner;
    PlayerInputCtrl PICTRL;

    /// <summary>
    /// Fighter mode also decides whether spawned fighters aim at the player and, in Spwan, get a
    /// radar marker of their own.
    /// </summary>
    public MyTypeOfPlayer StartingControls;

    /// <summary>
    /// With fighter controls, true also spawns the player's vehicle before placing the fighter.
    /// </summary>
    public bool IsWithVehicle;

    public Transform spawnPointForPlayerVehicle;
    public Transform spawnPointForPlayerFighter;
    public GameObject Endpoint;

    public bool isTutorialLevel;

    public bool IsCrowded;
    public Transform[] humanSP;
    public Transform[] vehicleSP;
    /// <summary>
    /// Indexed by SetInRadar's type argument: Spwan passes 1 and SpawnEnemies passes 0, so at least
    /// two sprites are needed.
    /// </summary>
    public Sprite[] mapMarkers;
    /// <summary>
    /// Start reads its LevelNo to choose the tutorial step.
    /// </summary>
    public MissionHandler missionHandler;

    /// <summary>
    /// Shared by the spawn coroutines, each of which replaces it with a new NavMeshPath when it
    /// starts.
    /// </summary>
    NavMeshPath path;
    [Header("\tInfo of Enemies to Kill")]
    public int totalDangerEnemies;
    public EnemyFighters[] dangerEnemyFighter;
    public Transform enemySP;
    /// <summary>
    /// Radius of the random sphere and the maximum NavMesh sampling distance in SpawnPoliceVehicle.
    /// </summary>
    public float spawnRadius = 20.0f;
    public enum MyTypeOfPlayer
    {
        Fighter,
        Vehicle,
    }

   

    [System.Serializable]
    public class EnemyVehicles
    {
        public string Name;
        public enum EnemyType
        { 
            None = 0,
            EnemyWithCar,
            EnemyWithGun,
            EnemyWithMissile,
            EnemyWithGrenade,
            EnemyWithMine
        }
        public EnemyType EnemyVehicleType;
        /// <summary>
        /// Index into path.waypoints where the vehicle is placed and from which it starts following
        /// the path.
        /// </summary>
        public int spwaningIndex;
        public RCCAIWaypointsContainer path;

    }

    [System.Serializable]
    public class EnemyFighters
    {
        public string Name;
        public enum EnemyType
        { 
            None = 0, 
            Normal,
            Bat,
            Pistol,
            Rifle
        }
        public EnemyType EnemyFighterType;
        /// <summary>
        /// Used up during spawning: each spawned fighter decrements it, so an entry that has been
        /// spent reads zero afterwards.
        /// </summary>
        public int Count;       
    }

    [System.Serializable]
	public class PlayerSetting
    {
        public string Name;
        public GameObject Vehicle;

        /// <summary>
        /// Set by VehicleSetup from GameController.Instance.SelectedVehicle and used as the index
        /// into the UI manager's PlayerList.
        /// </summary>
        public int IndexOfVehicle { get; set; }
    }

    public float getLevelTime()
    {
        return LevelTime;
    }
    public void setTutorial(bool b)
    {
        this.isTutorialLevel = b;
    }

    /// <summary>
    /// Stops every coroutine on this component first, including a running crowd spawn, and then
    /// spawns the remaining fighters. Counts already used up by an earlier run are not spawned
    /// again.
    /// </summary>
    public void spawnFightersNow()
    { 
        StopAllCoroutines();
        StartCoroutine(Spwan());
    }

    public void setActiveEndPoint(bool b)
    {
        Endpoint.SetActive (b);
    }

    /// <summary>
    /// Both branches place the fighter at spawnPointForPlayerFighter; IsWithVehicle only changes
    /// the log message.
    /// </summary>
    private void startFighter()
    {
        if(IsWithVehicle == false)
        {
            print("In not with vehicle...");
            //I've just left the vehicle;
            PICTRL.StartFighter(spawnPointForPlayerFighter);
        }
        else
        {
            PICTRL.StartFighter(spawnPointForPlayerFighter);
        }
        
    }

    /// <summary>
    /// The vehicle must be instantiated before the controller switches to vehicle controls.
    /// </summary>
    private void startVehicle()
    {
        VehicleSetup();
        PICTRL.StartVehicle();
    }

    /// <summary>
    /// Instantiates the selected player prefab at spawnPointForPlayerVehicle's position and
    /// rotation. The manager must already be assigned, which Awake does before calling this.
    /// </summary>
    private void VehicleSetup()
    {
        int ind = UnityEngine.Random.Range(0, VehicleEnemies.Length);
        PlayerVehicle.IndexOfVehicle = GameController.Instance.SelectedVehicle;
        print("Vehicle Index : " + PlayerVehicle.IndexOfVehicle);
        GameObject v = manager.PlayerList[PlayerVehicle.IndexOfVehicle];
        GameObject V = Instantiate(v, spawnPointForPlayerVehicle.position, spawnPointForPlayerVehicle.rotation) as GameObject;
        
        PlayerVehicle.Vehicle = V;
        
        V.name = PlayerVehicle.Name;
    }

    /// <summary>
    /// Order matters here. The controller and manager are found and the level is registered before
    /// the player is set up, and the totals are summed before they decide which spawner starts.
    /// </summary>
    void Awake()
    {
        Debug.Log("CUrrent Level is : " + GameController.Instance.GetUnlockLevels());
        PICTRL = FindObjectOfType<PlayerInputCtrl>();
        manager = FindObjectOfType<UIManager>();
        manager.setLevel(this);
        Spawner = this.GetComponent<NavMeshAgent>();
        // Example: counts of 2, 0 and 1 add 3 to totalFighters.
        for (int i = 0; i < FighterEnemies.Length; i++)
        {
            totalFighters += FighterEnemies[i].Count;
        }

        for (int i = 0; i < dangerEnemyFighter.Length; i++)
        {
            totalDangerEnemies += dangerEnemyFighter[i].Count;
        }

        totalEnemyVehicle = VehicleEnemies.Length;
        
        

        // A fighter start with a vehicle builds the vehicle and then places the fighter; a vehicle
        // start builds the vehicle and switches to it.
        if ((StartingControls == MyTypeOfPlayer.Fighter) && IsWithVehicle == true)
        {
            VehicleSetup();
            startFighter();   
        }
        else if ((StartingControls == MyTypeOfPlayer.Fighter) && IsWithVehicle == false)
        {
            Debug.Log("Start Fighter..");
            startFighter();
        }
        else
            if (StartingControls == MyTypeOfPlayer.Vehicle)
            {
                startVehicle();
            }

        // Vehicles take precedence. Fighters start here only when the level has no enemy vehicles;
        // otherwise SpwanVehicle starts them after the vehicles.
        StopAllCoroutines();
        {
            if (totalEnemyVehicle > 0)
            {
                StartCoroutine(SpwanVehicle());
            }
            else if (totalFighters > 0)
            {
                StartCoroutine(Spwan());
            }
        }
        
        // The crowd spawner is started after the StopAllCoroutines call, so it runs alongside the
        // enemy spawner.
        if (IsCrowded)
        {
            StartCoroutine(SpawnEnemies());
        }
                
    }

    /// <summary>
    /// LevelNo 0 to 9 opens tutorial steps 7 to 16, that is LevelNo plus 7, and other values open
    /// none. For LevelNo 0 the step opens whether or not the CombatControlTut key exists, and the
    /// key is recorded on the first run.
    /// </summary>
    void Start()
    {
        if (missionHandler.LevelNo == 0)
        {
            if (PlayerPrefs.HasKey("CombatControlTut") == false)
            {
                manager.openTutorialStep(7);
                PlayerPrefs.SetInt("CombatControlTut", 1);
            }
            else
            {
                manager.openTutorialStep(7);
            }            
        }
        else if (missionHandler.LevelNo == 1)
        {
            manager.openTutorialStep(8);
        }
        else if (missionHandler.LevelNo == 2)
        {
            manager.openTutorialStep(9);
        }
        else if (missionHandler.LevelNo == 3)
        {
            manager.openTutorialStep(10);
        }
        else if (missionHandler.LevelNo == 4)
        {
            manager.openTutorialStep(11);
        }
        else if (missionHandler.LevelNo == 5)
        {
            manager.openTutorialStep(12);
        }
        else if (missionHandler.LevelNo == 6)
        {
            manager.openTutorialStep(13);
        }
        else if (missionHandler.LevelNo == 7)
        {
            manager.openTutorialStep(14);
        }
        else if (missionHandler.LevelNo == 8)
        {
            manager.openTutorialStep(15);
        }
        else if (missionHandler.LevelNo == 9)
        {
            manager.openTutorialStep(16);
        }
            
    }

    /// <summary>
    /// Counts regular fighters and enemy vehicles only; totalDangerEnemies is not included.
    /// </summary>
    public int getTotalEnemies()
    {
        return totalFighters + totalEnemyVehicle;
    }
    /// <summary>
    /// The loop has no yield, so all fighters are instantiated in the frame the coroutine starts.
    /// </summary>
    IEnumerator Spwan()
    {
        if(IsSpawnFighterEnemies==false)
        { 
            yield break;
        }
        path = new NavMeshPath();        
        int totals = totalFighters;       
        int count_outer = 0;
        
        // Walks FighterEnemies in order, spawning each entry's full Count before moving on.
        // Example: counts of 2, 0 and 1 spawn two of the first type, skip the empty entry, spawn
        // one of the third, and stop when totals reaches 0.
        while (totals > 0 && count_outer < FighterEnemies.Length)
        {
            if (FighterEnemies[count_outer].Count > 0){
                                
                // Placed 1 to 4 units from enemySP on both x and z, with a random whole-degree
                // yaw.
                GameObject enemy = Instantiate(Fighter_Enemy_Prefab, new Vector3(enemySP.position.x + UnityEngine.Random.Range(1.0f,4.0f), enemySP.position.y, enemySP.position.z + UnityEngine.Random.Range(1.0f, 4.0f)), Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0)) as GameObject;
                enemy.name = "Danger Enemy";

                // This SetInRadar call uses marker 1 and size 20, but SetEnemyBehaviour below
                // calls it again and its size wins, for example 15 for Normal. Type None keeps
                // this call's values.
                if (StartingControls == MyTypeOfPlayer.Fighter || isTutorialLevel)
                {
                    enemy.GetComponentInChildren<Gangster>().ChangeAimTarget("Player");
                    SetInRadar(enemy,1,20);
                }
                SetEnemyBehaviour(enemy, FighterEnemies[count_outer].EnemyFighterType , 1);
                FighterEnemies[count_outer].Count--;
                totals--;
                if (FighterEnemies[count_outer].Count <= 0)
                {
                    count_outer++;
                }
                
                
                if (totals <= 0)
                {
                    totals = 0;
                }                
            }
            else
            {
                count_outer++;
            }
           
        }
        StopCoroutine(Spwan());
    }

   
    
    /// <summary>
    /// Spawns every enemy vehicle in one frame, then yields once before ending.
    /// </summary>
    IEnumerator SpwanVehicle()
    {

        path = new NavMeshPath();
        int totals = VehicleEnemies.Length;

        int count_outer = 0;
        while (count_outer<totalEnemyVehicle)
        {
            GameObject vehicle;
            
            // Each vehicle starts at the waypoint of its own path picked by spwaningIndex, and is
            // given that same path and index to follow.
            vehicle = Instantiate(Vehicle_Enemy_Prefab, VehicleEnemies[count_outer].path.waypoints[VehicleEnemies[count_outer].spwaningIndex].position, VehicleEnemies[count_outer].path.waypoints[VehicleEnemies[count_outer].spwaningIndex].rotation) as GameObject;
            vehicle.name = "Danger Enemy";
            
            vehicle.GetComponent<RCCAICarController>().setPath(VehicleEnemies[count_outer].path, VehicleEnemies[count_outer].spwaningIndex);
            // The behaviour name matches the enum name; None leaves the EnemyController without a
            // behaviour.
            if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithCar)
            {
                vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithCar");
            }
            else
                if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithGun)
                {
                    vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithGun");
                }
                else
                    if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithMissile)
                    {
                        vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithMissile");
                    }
                    else
                        if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithGrenade)
                        {
                            vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithGrenade");
                        }
                        else
                            if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithMine)
                            {
                                vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithMine");
                            }
            count_outer++;
        }
        // In tutorials, fighters are left for spawnFightersNow.
        if (totalFighters > 0 && isTutorialLevel == false)
        {
            StartCoroutine(Spwan());
        }
        StopCoroutine(SpwanVehicle());
        yield return null;
    }

    /// <summary>
    /// Samples a random NavMesh point within spawnRadius of the current aim target, one attempt per
    /// frame, until the agent finds a complete path to it. It then spawns the first VehicleEnemies
    /// entry at its waypoint and starts fighter spawning the same way SpwanVehicle does.
    /// </summary>
    IEnumerator SpawnPoliceVehicle()
    {
        path = new NavMeshPath();
        int count_outer = 0;
        do
        {
            Vector3 randomDirection = UnityEngine.Random.insideUnitSphere * spawnRadius;
            randomDirection += FindTargetPosition().position;
            NavMeshHit hit;
            NavMesh.SamplePosition(randomDirection, out hit, spawnRadius, NavMesh.AllAreas);
            Spawner.CalculatePath(hit.position, path);
            yield return null;
        }
        while (path.status!=NavMeshPathStatus.PathComplete);
        GameObject vehicle;
        vehicle = Instantiate(Vehicle_Enemy_Prefab, VehicleEnemies[count_outer].path.waypoints[VehicleEnemies[count_outer].spwaningIndex].position, VehicleEnemies[count_outer].path.waypoints[VehicleEnemies[count_outer].spwaningIndex].rotation) as GameObject;
        vehicle.name = VehicleEnemies[count_outer].Name;

        vehicle.GetComponent<RCCAICarController>().setPath(VehicleEnemies[count_outer].path, VehicleEnemies[count_outer].spwaningIndex);

        print("Robin here Current waypoint : " + VehicleEnemies[count_outer].spwaningIndex);
        if(VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithCar)
        {
            vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithCar");
        }
        else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithGun)
        {
            vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithGun");
        }
        else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithMissile)
        {
            vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithMissile");
        }
        else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithGrenade)
        {
            vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithGrenade");
        }
        else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithMine)
        {
            vehicle.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithMine");
        }
        count_outer++;
        // Spawning Fighters now;
        if (totalFighters > 0 && isTutorialLevel == false)
        {
            StartCoroutine(Spwan());
        }
        StopCoroutine(SpawnPoliceVehicle());
        
    }

    /// <summary>
    /// Uses the aim target of the first Gangster found in the scene.
    /// </summary>
    Transform FindTargetPosition()
    {
        GameObject target = FindObjectOfType<Gangster>().GetAimTarget();
        if (target)
        {
            Debug.Log("Target Name : " + target.name);
        }
        return target.transform;
    }

    /// <summary>
    /// Spawns one danger fighter per frame at a randomly chosen humanSP point. An iteration that
    /// lands on an empty entry only moves to the next entry, but it still waits a frame.
    /// </summary>
    IEnumerator SpawnEnemies()
    {
        path = new NavMeshPath();
        int counter = 0;
        int dEnemies = totalDangerEnemies;
        Debug.Log("Spawn Enemies called... dEnemies : " + dEnemies + " ");
        while (dEnemies > 0)
        {
            Debug.Log("Spawn Enemies called, inside While... T_D_Enemies..." + dEnemies);            
            Debug.Log("after while...");
            Vector3 randomDirection = humanSP[UnityEngine.Random.Range(0, humanSP.Length)].position;
            
            if (dangerEnemyFighter[counter].Count > 0)
            {
                Debug.Log("Spawn danger enemy : " + counter);

                GameObject enemy = Instantiate(Fighter_Enemy_Prefab, new Vector3(randomDirection.x, randomDirection.y, randomDirection.z), Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0)) as GameObject;
                enemy.name = "Normal Human";
                // Marker index 0 tells crowd fighters apart on radar from those spawned by Spwan.
                SetEnemyBehaviour(enemy, dangerEnemyFighter[counter].EnemyFighterType , 0);

                if (StartingControls == MyTypeOfPlayer.Fighter || isTutorialLevel)
                {
                    enemy.GetComponentInChildren<Gangster>().ChangeAimTarget("Player");
                }
                
                
                dangerEnemyFighter[counter].Count--;
                dEnemies--;
                
                if (dangerEnemyFighter[counter].Count <= 0)
                {
                    counter++;
                }
                if (dEnemies <= 0)
                {
                    dEnemies = 0;
                }

            }
            else
            {
                counter++;
            }
            StopCoroutine(SpawnEnemies());
            yield return null;
        }
    }
    /// <summary>
    /// Sets the Gangster behaviour by the type's name and shows the enemy on radar, with size 15
    /// for Normal and 20 for the others; None does nothing.
    /// </summary>
    private void SetEnemyBehaviour(GameObject enemy , EnemyFighters.EnemyType enemyType , int indicatorIndex)
    {
        switch (enemyType)
        {
            case (EnemyFighters.EnemyType.Normal):
                enemy.GetComponentInChildren<Gangster>().setBehaviour("Normal");
                SetInRadar(enemy, indicatorIndex, 15);
                break;
            case (EnemyFighters.EnemyType.Bat):
                enemy.GetComponentInChildren<Gangster>().setBehaviour("Bat");
                SetInRadar(enemy, indicatorIndex, 20);
                break;
            case (EnemyFighters.EnemyType.Pistol):
                enemy.GetComponentInChildren<Gangster>().setBehaviour("Pistol");
                SetInRadar(enemy, indicatorIndex, 20);
                break;

            case (EnemyFighters.EnemyType.Rifle):
                {
                    enemy.GetComponentInChildren<Gangster>().setBehaviour("Rifle");
                    SetInRadar(enemy,indicatorIndex,20);
                    break;
                }

        }
    }
    
    private void SetAimTarget()
    {
        
    }

    /// <summary>
    /// Needs MapMarker and EnemyLocator on the target's root object; the locator is pointed at the
    /// player's fighter camera.
    /// </summary>
    private void SetInRadar(GameObject target , int type, int size)
    {
        target.GetComponent<MapMarker>().markerSprite = mapMarkers[type];
        target.GetComponent<MapMarker>().markerSize = size;
        EnemyLocator EL = target.GetComponent<EnemyLocator>();
        EL.changeMainCamera(PICTRL.getFighterCamera());
        
    }
    
    /// <summary>
    /// Only replaces the danger enemy count and spawns nothing itself; SpawnEnemies reads the new
    /// value only when it next starts.
    /// </summary>
    public void SpawnTaskEnemies(Transform targetPosition , int tEnemies)
    {
        totalDangerEnemies = tEnemies;
        Debug.Log("Spawn Task Enemies called...");
    }

    
        
    
}
