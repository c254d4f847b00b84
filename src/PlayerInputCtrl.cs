/*
 * Switches the player between an on-foot fighter and a vehicle, and turns joystick input into
 * fighter animation calls. A switch method detaches the current controller, sets the state to
 * Disconnected, and starts a coroutine. That coroutine polls with FindObjectOfType each frame
 * until the target controller and its camera or joystick exist, then attaches them, points the
 * minimap at them and retargets every Enemy-tagged object. While the state is Disconnected, switch
 * calls return early and LateUpdate shows a blocking wait overlay. Once connected as Fighter,
 * LateUpdate maps the joystick Y axis to walk, run, climb or idle, and button handlers set isShoot
 * and isDelay, which gate those moves.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections;
using System.Collections.Generic;

public class PlayerInputCtrl : MonoBehaviour
{
    public ETCButton etcButton;
    public ETCJoystick joyStick;
    public CTRL PlayerType;
    /// <summary>
    /// Uses the nested State enum, not the global one, because a nested type name takes precedence
    /// inside this class.
    /// </summary>
    public State PlayerState;
    public float speed;
    public float moveSpeed;
    /// <summary>
    /// Joystick Y magnitudes: above walkThreshold the fighter walks, and at or above runThreshold
    /// it runs; both are mirrored for negative input.
    /// </summary>
    public float walkThreshold;
    public float runThreshold;
    public float walkSpeed;
    public float walkSpeedCombat;
    public float runSpeed;
    public float runSpeedCombat;
    /// <summary>
    /// isDelay is true while punch or kick is held and isShoot while shooting; either one blocks
    /// walking, running, jumping, evading and rope creation.
    /// </summary>
    public bool isDelay;
    public bool isShoot;
    public bool isReloading;
    /// <summary>
    /// Static, so it is shared by every instance; while it is true LateUpdate switches to climb
    /// handling.
    /// </summary>
    public static bool isClimbing;
    public GameObject MyPlayerObj;
    public MapCanvasController MiniMap;

    public PlayerCtrl MyPlayer;
    public ETCJoystick JoyStick;
    public PlayerController VehicleCTRL;
    public RCCCarCamera VehiclcCameraCTRL;
    public Camera FighterCamera;
    public AudioManager audioManager;
    public GameObject playerUIController;
    int currentLevel;
    /// <summary>
    /// Assigned when ConnectingVehicle completes; ChangePlayerCTRL respawns the fighter here when
    /// leaving the vehicle.
    /// </summary>
    public PlayerVehicleSpawnPoint SpawnPoint;
    public GameSceneController GameController;
    public GameObject CarPickButton;
    public GameObject AllUI;
    public GameObject FighterUI;
    public GameObject VehicleUI;
    public CanvasGroup CGPleasewait;
    /// <summary>
    /// Set while a connect coroutine waits; together with a Disconnected state it keeps the wait
    /// overlay fully shown.
    /// </summary>
    bool PleaseWait;
    /// <summary>
    /// Blend value passed to the animation calls and eased toward a target at 5 units per second: 0
    /// is idle, 1 or -1 walk, 2 or -2 run.
    /// </summary>
    float animSpeed;
    /// <summary>
    /// Set by CreateRope; while it is true, further rope requests are ignored.
    /// </summary>
    public static bool isRope = false;

    public GameObject[] Modes;
    /// <summary>
    /// Position of the current weapon within ActiveWeapons, not the weapon id itself.
    /// </summary>
    public int ShootTypeIndex;
    /// <summary>
    /// Weapon ids unlocked through PlayerPrefs (0 for MyBat, 1 for MyPistol, 2 for MyRifle), kept
    /// in the order they were added.
    /// </summary>
    public List<int> ActiveWeapons = new List<int>();
    public Camera getFighterCamera()
    {
        return FighterCamera;
    }
    void Start()
    {
        // Needs a LevelProperties in the scene; otherwise FindObjectOfType returns null and the
        // member access throws.
        currentLevel = FindObjectOfType<LevelProperties>().missionHandler.LevelNo;
        isClimbing = false;
        MiniMap = FindObjectOfType<MapCanvasController>();
    }



    /// <summary>
    /// Adds each unlocked id only when it is absent, so repeated calls never duplicate; ids are
    /// never removed here.
    /// </summary>
    public void UpdateWeapons()
    {
        if (PlayerPrefs.GetInt("MyBat") == 1)
        {
            if (!ActiveWeapons.Contains(0))
            {
                ActiveWeapons.Add(0);
            }
        }
        if (PlayerPrefs.GetInt("MyPistol") == 1)
        {
            if (!ActiveWeapons.Contains(1))
            {
                ActiveWeapons.Add(1);
            }
        }
        if (PlayerPrefs.GetInt("MyRifle") == 1)
        {
            if (!ActiveWeapons.Contains(2))
            {
                ActiveWeapons.Add(2);
            }
        }
    }

    public void CarPicker(bool active)
    {
        CarPickButton.SetActive(active);
    }

    /// <summary>
    /// Polls once per frame until a PlayerController and then an RCCCarCamera exist, holding the
    /// state at Disconnected and the type at NONE meanwhile so LateUpdate ignores input.
    /// </summary>
    IEnumerator ConnectingVehicle()
    {
        ShowUI("Vehicle");
        PleaseWait = true;
        while (VehicleCTRL == null)
        {
            VehicleCTRL = FindObjectOfType<PlayerController>();
            ShowConsoleMessage("yellow", "Vehicle is Connecting...");
            PlayerState = State.Disconnected;
            PlayerType = CTRL.NONE;
            yield return null;

        }
        while (VehiclcCameraCTRL == null)
        {
            VehiclcCameraCTRL = FindObjectOfType<RCCCarCamera>();
            ShowConsoleMessage("yellow", "Vehicle Camera is Connecting...");
            PlayerState = State.Disconnected;
            PlayerType = CTRL.NONE;
            yield return null;

        }
        ShowConsoleMessage("green", "Vehicle Camera is Connected...");
        PleaseWait = false;
        PlayerType = CTRL.Vehicle;
        PlayerState = State.Connected;
        // Both are attached only after both were found, so the vehicle and its camera go live
        // together.
        VehicleCTRL.Attach();
        VehiclcCameraCTRL.Attach();
        MiniMap.setPlayer(VehicleCTRL.gameObject.transform);
        SpawnPoint = FindObjectOfType<PlayerVehicleSpawnPoint>();

        // Enemy aim and locator cameras are moved to the vehicle; ConnectingPlayer moves them back
        // to the fighter.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i].GetComponent<Gangster>())
                enemies[i].GetComponent<Gangster>().ChangeAimTarget("Vehicle");

            if (enemies[i].GetComponentInParent<EnemyLocator>())
            {
                enemies[i].GetComponentInParent<EnemyLocator>().changeMainCamera(VehiclcCameraCTRL.gameObject.GetComponent<Camera>());

            }
        }
        StopCoroutine(ConnectingVehicle());
    }
    public void ChangePlayerCTRL()
    {
        print("Change Controller..........");
        // A Disconnected state means a switch is already in progress, so repeated presses are
        // ignored until the coroutine connects.
        if (PlayerState == State.Disconnected) { return; }
        // Cancels any pending connect coroutine, so two of them never poll and attach at once.
        StopAllCoroutines();
        print("Change Controller..........");

        ShowUI("NONE");
        PlayerState = State.Disconnected;
        // Branches on the controller being left: from a fighter it goes to the vehicle, and from a
        // vehicle it respawns or reuses the fighter.
        if (PlayerType.Equals(CTRL.Fighter))
        {
            if (VehicleCTRL)
                VehicleCTRL.Attach();
            if (VehiclcCameraCTRL)
                VehiclcCameraCTRL.Attach();
            if (MyPlayer)
            {
                MyPlayer.Detach();
                
            }
            if (JoyStick)
                JoyStick.enableCamera = false;

            StartCoroutine(ConnectingVehicle());
        }
        else if (PlayerType.Equals(CTRL.Vehicle))
        {
            if (VehicleCTRL)
            {
                VehicleCTRL.Detach();
            
            }


            if (VehiclcCameraCTRL)
                VehiclcCameraCTRL.Detach();

            if (SpawnPoint != null)
            {
                // A fighter is spawned only when none exists, so an existing PlayerCtrl is
                // reconnected instead of duplicated.
                if (FindObjectOfType<PlayerCtrl>() == null)
                {
                    GameObject p = Instantiate(MyPlayerObj, SpawnPoint.getPosition(), SpawnPoint.getRotation()) as GameObject;

                    p.name = "Fighter Player";

                    Debug.Log("Player position : " + p.transform.position);
                }

            }
            else
            {
                ShowConsoleMessage("red", "Spawn Point not found");
            }

            StartCoroutine(ConnectingPlayer());
        }

        Debug.Log("Control Type : " + CTRL.Vehicle.ToString());
    }
    public void StartFighter(Transform spawnPoint)
    {
        // Coroutines stop before the Disconnected check, so even a call that returns early cancels
        // a pending connection.
        StopAllCoroutines();
        if (PlayerState == State.Disconnected) { return; }
        print("Change Controller..........");

        ShowUI("NONE");
        PlayerState = State.Disconnected;
     

      

      

            // Leaves the vehicle whatever the current PlayerType is, and places a new fighter at
            // the given transform.
            if (VehicleCTRL)
            VehicleCTRL.Detach();

            if (VehiclcCameraCTRL)
                VehiclcCameraCTRL.Detach();

            if (spawnPoint != null)
            {
                if (FindObjectOfType<PlayerCtrl>() == null)
                {
                    GameObject p = Instantiate(MyPlayerObj, spawnPoint.position,spawnPoint.rotation) as GameObject;

                    p.name = "Fighter Player";
                }

            }
            else
            {
                ShowConsoleMessage("red", "Spawn Point ARG not found");
            }

            StartCoroutine(ConnectingPlayer());

            // Re-enables the joystick camera that StartVehicle and the fighter-to-vehicle switch
            // turn off.
            if (JoyStick)
            {
                JoyStick.enableCamera = true;
            }

    }
    /// <summary>
    /// Goes from the fighter to a vehicle without spawning one; ConnectingVehicle waits until a
    /// PlayerController exists.
    /// </summary>
    public void StartVehicle()
    {
        StopAllCoroutines();
        if (PlayerState == State.Disconnected) { return; }
        print("Change Controller..........");
        ShowUI("NONE");
        PlayerState = State.Disconnected;
        if (MyPlayer)
            MyPlayer.Detach();
        if (JoyStick)
            JoyStick.enableCamera = false;
        StartCoroutine(ConnectingVehicle());
    }
    /// <summary>
    /// Works like ConnectingVehicle: it waits for a PlayerCtrl and then an ETCJoystick, with one
    /// FindObjectOfType per frame.
    /// </summary>
    IEnumerator ConnectingPlayer()
    {
        ShowUI("Fighter");
        PleaseWait = true;
        while (MyPlayer == null)
        {
            MyPlayer = FindObjectOfType<PlayerCtrl>();

            ShowConsoleMessage("yellow", "Palyer is Connecting...");
            PlayerState = State.Disconnected;
            PlayerType = CTRL.NONE;
            yield return null;

        }
        ShowConsoleMessage("green", "Player is Connected...");
        while (JoyStick == null)
        {
            JoyStick = FindObjectOfType<ETCJoystick>();
            ShowConsoleMessage("yellow", "JoyStick is Connecting...");
            PlayerState = State.Disconnected;
            yield return null;

        }
        ShowConsoleMessage("green", "JoyStick is Connected...");
        PleaseWait = false;
        PlayerState = State.Connected;
        PlayerType = CTRL.Fighter;
        // The player object must carry an EnemyLocator, or this call throws.
        MyPlayer.GetComponent<EnemyLocator>().changeMainCamera(FighterCamera);
        MiniMap.setPlayer(MyPlayer.gameObject.transform);
        // The list is cleared and rebuilt on every connect, so its ids follow the current
        // PlayerPrefs.
        ActiveWeapons.Clear();
        // Missing flags default to 1, so on first run all three weapons are unlocked before the
        // list is rebuilt.
        if (!PlayerPrefs.HasKey("MyBat"))
        {
            PlayerPrefs.SetInt("MyBat", 1);
        }
        if (!PlayerPrefs.HasKey("MyPistol"))
        {
            PlayerPrefs.SetInt("MyPistol", 1);
        }
        if (!PlayerPrefs.HasKey("MyRifle"))
        {
            PlayerPrefs.SetInt("MyRifle", 1);
        }

        if (PlayerPrefs.GetInt("MyBat") == 1)
        {
            if (!ActiveWeapons.Contains(0))
            {
                ActiveWeapons.Add(0);
            }
        }
        if (PlayerPrefs.GetInt("MyPistol") == 1)
        {
            if (!ActiveWeapons.Contains(1))
            {
                ActiveWeapons.Add(1);
            }
        }
        if (PlayerPrefs.GetInt("MyRifle") == 1)
        {
            if (!ActiveWeapons.Contains(2))
            {
                ActiveWeapons.Add(2);
            }
        }
        // Starts idle with the stick's current Y value rather than 0.
        MyPlayer.StartIdle(JoyStick.axisY.axisValue);
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i].GetComponent<Gangster>())
                enemies[i].GetComponent<Gangster>().ChangeAimTarget("Player");

            if (enemies[i].GetComponentInParent<EnemyLocator>())
            {
                enemies[i].GetComponentInParent<EnemyLocator>().changeMainCamera(FighterCamera);

            }
        } 

        StopCoroutine(ConnectingPlayer());
    }

    /// <summary>
    /// Matching is case-sensitive: Fighter and Vehicle each pick one panel, and any other string,
    /// such as NONE, hides the whole root.
    /// </summary>
    public void ShowUI(string typeOfUI)
    {
        AllUI.SetActive(true);
        if (typeOfUI.Equals("Fighter"))
        {
            FighterUI.SetActive(true);
            VehicleUI.SetActive(false);

        }
        else if (typeOfUI.Equals("Vehicle"))
        {
            FighterUI.SetActive(false);
            VehicleUI.SetActive(true);
        }
        else
        {
            if (AllUI.activeInHierarchy)
                AllUI.SetActive(false);
        }
    }

    void LateUpdate()
    {
        //UI Please wait
        if (PlayerState == State.Disconnected && PleaseWait)
        {
            // The overlay appears at once at full alpha and blocks raycasts, so UI input stops
            // while a controller connects.
            if (CGPleasewait.alpha != 1)
            {
                CGPleasewait.blocksRaycasts = true;
                CGPleasewait.alpha = 1;
            }
        }
        else
        {
            if (CGPleasewait.alpha != 0)
            {
                // Fades by one alpha unit per second; from 1 it drops below 0.1 after just over
                // 0.9 s, then snaps to 0 and stops blocking raycasts.
                CGPleasewait.alpha = Mathf.MoveTowards(CGPleasewait.alpha, 0, Time.deltaTime);
                if (CGPleasewait.alpha < 0.1f)
                {
                    CGPleasewait.blocksRaycasts = false;
                    CGPleasewait.alpha = 0;
                    PleaseWait = true;
                }
            }
        }

        // Movement runs only for a connected, living fighter; MyPlayer must be set by then,
        // because getDeathInfo is called on it.
        if (JoyStick && PlayerState == State.Connected && PlayerType.Equals(CTRL.Fighter) && !MyPlayer.getDeathInfo())
        {
            // Example with walkThreshold 0.2 and runThreshold 0.7: an axis of 0.5 walks toward 1,
            // 0.8 runs toward 2, -0.5 walks toward -1, -0.8 runs toward -2, and 0.1 falls through
            // to idle. At 5 per second the blend goes from 0 to 2 in 0.4 s.
            if (JoyStick.axisY.axisValue > walkThreshold && !isClimbing)
            {
                if (JoyStick.axisY.axisValue < runThreshold && !isClimbing)
                {
                    // While shooting or in a punch or kick, the blend is left unchanged and no
                    // move call is made.
                    if (!isShoot && !isDelay)
                    {
                        animSpeed = Mathf.MoveTowards(animSpeed, 1, Time.deltaTime * 5);
                        MyPlayer.StartWalking(animSpeed);
                    }
                }
                else
                {
                    if (!isShoot && !isDelay)
                    {

                        animSpeed = Mathf.MoveTowards(animSpeed, 2, Time.deltaTime * 5);
                        MyPlayer.StartRunning(animSpeed);
                    }
                }
            }
            else if (JoyStick.axisY.axisValue < (walkThreshold * -1) && !isClimbing)
            {
                if (JoyStick.axisY.axisValue > (runThreshold * -1) && !isClimbing)
                {
                    if (!isShoot && !isDelay)
                    {
                        animSpeed = Mathf.MoveTowards(animSpeed, -1, Time.deltaTime * 5);
                        MyPlayer.StartWalking(animSpeed);
                    }
                }
                else
                {
                    if (!isShoot && !isDelay)
                    {

                        animSpeed = Mathf.MoveTowards(animSpeed, -2, Time.deltaTime * 5);
                        MyPlayer.StartRunning(animSpeed);
                    }
                }
            }
            else if (JoyStick.axisY.axisValue > walkThreshold && isClimbing)
            {

                animSpeed = Mathf.MoveTowards(animSpeed, 1, Time.deltaTime * 5);
                MyPlayer.ClimbUp(animSpeed);
            }
            else if (JoyStick.axisY.axisValue < (walkThreshold * -1) && isClimbing)
            {

                animSpeed = Mathf.MoveTowards(animSpeed, -1, Time.deltaTime * 5);
                MyPlayer.ClimbDown(animSpeed);
            }
            else if (isClimbing)
            {
                animSpeed = Mathf.MoveTowards(animSpeed, 2, Time.deltaTime * 5);
                MyPlayer.Climb(animSpeed);
            }
            else
            {
                // Only shooting skips idle; unlike the move branches, isDelay does not block it.
                if (!isShoot)
                {
                    animSpeed = Mathf.MoveTowards(animSpeed, 0, Time.deltaTime * 5);
                    MyPlayer.StartIdle(animSpeed);
                }
            }
        }
    }

    public void shooting(bool sh)
    {
        // Ignored while reloading; disabling the joystick Y axis during shooting keeps the fighter
        // from moving.
        if (isReloading) return;
        MyPlayer.shoot(sh);
        isShoot = sh;
        JoyStick.axisY.enable = !isShoot;
    }

    public void reloading()
    {

    }

    public void evading()
    {
        // Evades only while the stick is pushed forward past 0.05 and the fighter is neither
        // shooting nor in a delay.
        if (!isShoot && !isDelay && JoyStick.axisY.axisValue > .05f)
        {
            MyPlayer.evade();
        }
    }

    public void CreateRope(bool r)
    {
        // Needs an object tagged FighterPlayer with an Animator; no rope is made in combat mode or
        // while isRope is set, and setting it blocks later requests.
        if (!isShoot && !isDelay && !isRope && !GameObject.FindGameObjectWithTag("FighterPlayer").GetComponent<Animator>().GetBool("CombatMode"))
        {
            isRope = true;
            audioManager.Play("rope");
            MyPlayer.CreateRope();
        }
    }

    public void punch(bool pu)
    {
        // isDelay follows the button: true on press and false on release, which locks the joystick
        // Y axis in between.
        isDelay = pu;
        MyPlayer.punch(pu);
        JoyStick.axisY.enable = !isDelay;
    }
    public void bomb()
    {
    }

    public void kick(bool k)
    {
        // Uses the same press-and-release locking as punch.
        isDelay = k;
        MyPlayer.kick(k);
        JoyStick.axisY.enable = !isDelay;
    }

    /// <summary>
    /// Stepping rule: from 0 go to 1; from 1 go to 2 only when GetGunWeapon is 1, otherwise back to
    /// 0; from any higher index step down by one. With that flag and three weapons the cycle is 0,
    /// 1, 2, 1, 2; without it, 0, 1, 0.
    /// </summary>
    public void switchMyWeapon()
    {
        if (PlayerPrefs.GetInt("GetGunWeapon") == 1 && ShootTypeIndex == 1)
        {
            ShootTypeIndex++;
        }
        else if (ShootTypeIndex == 0)
        {
            ShootTypeIndex++;
        }
        else
        {
            ShootTypeIndex--;
        }
        // Wraps to 0, for example 1 to 2 with only two weapons; ActiveWeapons must not be empty,
        // or the lookup below throws.
        if (ShootTypeIndex >= ActiveWeapons.Count)
        {
            ShootTypeIndex = 0;

        }

        MyPlayer.SwitchMyWeapon(ActiveWeapons[ShootTypeIndex], ShootTypeIndex);
    }

    public void ChangePlayerMode()
    {
        // Switching modes requires the GetBatWeapon flag to be 1.
        if (PlayerPrefs.GetInt("GetBatWeapon") != 1)
            return;

        MyPlayer.ChangePlayerMode(ActiveWeapons[ShootTypeIndex], ShootTypeIndex);
        MyPlayer.ChangeMode();
        // Modes[0] and Modes[1] are shown one at a time to match the new mode; the tutorial
        // appears only while SwitchModeTut is unset.
        if (MyPlayer.getPlayerMode())
        {
            Modes[0].SetActive(false);
            Modes[1].SetActive(true);
            if(!PlayerPrefs.HasKey("SwitchModeTut") )
            FindObjectOfType<UIManager>().SwitchMode();
        }
        else
        {
            Modes[0].SetActive(true);
            Modes[1].SetActive(false);
        }
    }

    public void GetWeapon(int index)
    {
        // Equips ActiveWeapons[index] without changing ShootTypeIndex, and only ever switches the
        // Modes display to the mode-on view.
        MyPlayer.ChangePlayerMode(ActiveWeapons[index], index);
        if (MyPlayer.getPlayerMode())
        {
            Modes[0].SetActive(false);
            Modes[1].SetActive(true);
        }
    }





    /// <summary>
    /// Which controller the player drives; it is NONE while a connect coroutine is polling.
    /// </summary>
    public enum CTRL
    {
        NONE,
        Fighter,
        Vehicle
    }
    /// <summary>
    /// Disconnected marks a switch in progress and makes the switch methods return early.
    /// </summary>
    public enum State
    {
        NONE,
        Connected,
        Disconnected
    }
    public static void ShowConsoleMessage(string color, string message) {
        // Wraps the message in a rich-text color tag, so the Unity console shows it in that color.
        Debug.Log("<color='" + color + "'>" + "AldeVia: " + message + "</color>");
    }
    public void ClimbPos()
    {
        MyPlayer.ClimbPos();
    }

    public void Jump()
    {

        if (!isShoot && !isDelay)

            MyPlayer.Jump();

    }
    public void JumpUp()
    {

        if (!isShoot && !isDelay)

            MyPlayer.JumpUp(etcButton);

    }
    public void RunFastDown()
    {
        // Calls StartRunning with 2 directly, skipping the eased blend.
        if (!isShoot && !isDelay)

            MyPlayer.StartRunning(2);
    }
    public void RunFastUp()
    {
        if (!isShoot)
        {
            // Moves the blend just one frame's step toward 0 and then idles with it.
            animSpeed = Mathf.MoveTowards(animSpeed, 0, Time.deltaTime * 5);
            MyPlayer.StartIdle(animSpeed);
        }
    }

}
