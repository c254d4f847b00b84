/*
 * Builds the gameplay scene in code: managers and canvas, shots and effects, player and enemy
 * prefabs, the city, the HUD and touch controls, the player input with its two cameras, the
 * vehicle-enemy spawner, two missions of ten levels, props, the race panel and the touch demos.
 * Build does it all in one pass, ordered so that every prefab or object exists before the
 * component that stores it. The static tables hold one entry per level, indexed 0 to 9, and
 * BuildMission reads them by that index for both missions. Small helpers place or build a child
 * and return it, so creation, placement and wiring nest in one expression.
 */
using System.Linq;
using System.Reflection;
using Obi;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Host
{
    // The gameplay scene, as its scene file would hold it: the kept managers, the HUD and controls, the player input
    // and cameras, two missions of ten levels, the vehicle-enemy spawner, props and demos, and the prefabs they use.
    public static class GamePlayScene
    {
        // Per level: start (F fighter, W with a parked vehicle, V vehicle), gangsters (Normal, Bat, Pistol, Rifle), vehicle enemies.
        const string Starts = "FWVWVFVWVW";
        /// <summary>
        /// Enemy fighter counts, one row per level and one column per kind; column t becomes
        /// EnemyType value t + 1 in BuildMission. Level 8 (row 7) is { 0, 0, 2, 3 }: none of the
        /// first two kinds, two of the third, three of the fourth. Every row needs four entries,
        /// since BuildMission reads columns 0 to 3.
        /// </summary>
        static readonly int[][] Fighters =
        {
            new[] { 3, 0, 0, 0 }, new[] { 2, 2, 0, 0 }, new[] { 1, 0, 1, 0 }, new[] { 0, 1, 2, 0 }, new[] { 0, 0, 1, 1 },
            new[] { 0, 2, 2, 2 }, new[] { 0, 0, 0, 2 }, new[] { 0, 0, 2, 3 }, new[] { 0, 0, 2, 2 }, new[] { 0, 2, 0, 3 }
        };
        /// <summary>
        /// Vehicle enemies per level as EnemyVehicles.EnemyType values; a row's length is that
        /// level's number of vehicle enemies. Levels 1, 2 and 6 have none, and level 5's { 1, 4, 5
        /// } yields three enemies with spawning indexes 0, 1 and 2.
        /// </summary>
        static readonly int[][] VehicleEnemies =
        {
            new int[0], new int[0], new[] { 1, 2 }, new[] { 2, 3 }, new[] { 1, 4, 5 },
            new int[0], new[] { 2, 3, 4, 5 }, new[] { 2, 3 }, new[] { 3, 4, 5 }, new[] { 2, 3, 5 }
        };
        /// <summary>
        /// One time per level, read by each level's LevelProperties and, as a copy, by the spawner;
        /// level 1 gets 240 and level 10 gets 420.
        /// </summary>
        static readonly int[] LevelTimes = { 240, 240, 270, 300, 300, 330, 330, 360, 360, 420 };
        /// <summary>
        /// The five player vehicle names in one order, which is also the order of
        /// UIManager.PlayerList and of the race's player cars; the loops that read it count to 5.
        /// </summary>
        static readonly string[] VehicleNames = { "Pickup", "Muscle", "Jeep", "Truck", "Armored" };
        /// <summary>
        /// Every GunCS built here, the fighter's and each gangster's alike, gets one weapon slot
        /// per name, so slot indexes match positions in this array.
        /// </summary>
        static readonly string[] WeaponNames =
            { "Bat", "Pistol", "Rifle", "Fists", "Knife", "Unarmed", "Shotgun", "Smg", "Sniper", "Launcher", "Bare" };

        /// <summary>
        /// Where one part stores another, the order matters: the hit effect and shots before the
        /// prefabs that use them, the canvas before any UI, the vehicle prefabs before
        /// UIManager.PlayerList, the fighter camera before the world slider that follows it, and
        /// the enemy prefabs before the missions that hand them to every level.
        /// </summary>
        public static void Build()
        {
            // The managers and the canvas come from the main menu scene's builder, given a popup
            // prefab; every UI element below hangs under the canvas it returns.
            MainMenuScene.Managers(MainMenuScene.PopUpPrefab(), out GameObject canvas);

            // Prefabs the gameplay instantiates.
            Sprite[] markers = { Make.Sprite("marker_crowd"), Make.Sprite("marker_target"), Make.Sprite("marker_player") };
            // One hit-effect prefab is shared by all shots and all melee hitboxes.
            GameObject hitFx = Make.Prefab("HitEffect");
            hitFx.AddComponent<ParticleSystem>();
            AudioClip[] hits = { Make.Clip("hit_1"), Make.Clip("hit_2"), Make.Clip("hit_3") };
            GameObject money = MoneyPrefab();
            // Player shots are tagged PBullet and enemy shots EBullet, missiles included, so the
            // tag tells sides apart while the prefab tells bullet from missile.
            BulletCS pBullet = Bullet("PlayerBullet", "PBullet", hitFx), eBullet = Bullet("EnemyBullet", "EBullet", hitFx);
            BulletCS pMissile = Bullet("PlayerMissile", "PBullet", hitFx), eMissile = Bullet("EnemyMissile", "EBullet", hitFx);
            // What moves a bullet in its prefab: a forward push (missiles get their speed from the launcher).
            pBullet.gameObject.AddComponent<ConstantForce>().relativeForce = eBullet.gameObject.AddComponent<ConstantForce>().relativeForce =
                new Vector3(0, 0, 50);
            // The fighter and the five vehicles get only the player marker, markers[2]; the
            // gangster below gets all three sprites.
            GameObject fighter = FighterPrefab(pBullet, hitFx, hits, markers[2]);
            GameObject[] vehicles = new GameObject[5];
            for (int i = 0; i < 5; i++)
                vehicles[i] = VehiclePrefab(VehicleNames[i], pBullet, pMissile, markers[2]);
            GameObject gangster = GangsterPrefab(eBullet, hitFx, hits, money, markers);
            GameObject enemyCar = EnemyVehiclePrefab(eBullet, eMissile, money);

            // The city: floor, rope-able buildings (layer 8) in front of the fighter camera, the sun.
            GameObject floor = At(Make.Obj("Floor"), 0, -0.5f, 0);
            // The floor's collider is a 600 by 600 slab one unit thick, centred half a unit below
            // zero so its top is at y 0.
            floor.tag = "Floor";
            Make.Collider<BoxCollider>(floor, new Vector3(600, 1, 600));
            // One row per building: the x, y and z of its centre, then its width. The centre
            // height doubles as half the collider height: Building1 sits at (0, 15, 35) with a
            // collider of (20, 30, 20), so it rises from y 0 to 30.
            float[,] blocks = { { 0, 15, 35, 20, 30 }, { -30, 12, 30, 15, 24 }, { 30, 12, 30, 15, 24 }, { 0, 10, -40, 20, 20 } };
            for (int i = 0; i < blocks.GetLength(0); i++)
            {
                GameObject b = At(Make.Obj("Building" + (i + 1)), blocks[i, 0], blocks[i, 1], blocks[i, 2]);
                b.tag = "Building";
                b.layer = 8;
                Make.Collider<BoxCollider>(b, new Vector3(blocks[i, 3], blocks[i, 1] * 2, blocks[i, 3]));
            }
            GameObject sun = Make.Obj("DirectionalLight");
            // The scene's only light; the spawner gets it as directionalLight, together with one
            // light colour per time of day.
            Light light = sun.AddComponent<Light>();

            // The HUD and UIManager on the canvas.
            UIManager ui = canvas.AddComponent<UIManager>();
            // HUD labels and images go straight into UIManager fields; buttons made without being
            // stored, such as PauseBtn, are still reachable by their object names.
            GameObject hud = Make.Ui("HUD", canvas);
            ui.TargetStatus_lbl = Make.Label("TargetStatus", hud);
            ui.timer_lbl = Make.Label("Timer", hud);
            ui.Timer_Bar = Make.Img("TimerBar", hud);
            ui.cashCollect_lbl = Make.Label("Cash", hud, "0");
            ui.rotateCamera = Make.Btn("RotateCameraBtn", hud, false).gameObject;
            Make.Btn("PauseBtn", hud);
            MapCanvasController miniMap = Make.Ui("MiniMap", hud).AddComponent<MapCanvasController>();
            GameObject allUI = Make.Ui("AllUI", canvas);
            GameObject fighterUI = Make.Ui("FighterUI", allUI, false);
            GameObject vehicleUI = Make.Ui("VehicleUI", allUI, false);
            GameObject pedals = Make.Ui("Pedals", vehicleUI);
            // UIManager receives the pedal group's Transform; the five controls below are its
            // children.
            ui.pedalPosition = pedals.transform;
            // Each pedal, arrow and the handbrake is a button with an RCCUIController added,
            // stored in UIManager one field per control.
            ui.gasPedalUi = Make.Btn("GasPedal", pedals).gameObject.AddComponent<RCCUIController>();
            ui.brakePedalUi = Make.Btn("BrakePedal", pedals).gameObject.AddComponent<RCCUIController>();
            ui.leftArrowUi = Make.Btn("LeftArrow", pedals).gameObject.AddComponent<RCCUIController>();
            ui.rightArrowUi = Make.Btn("RightArrow", pedals).gameObject.AddComponent<RCCUIController>();
            ui.handbrakeUi = Make.Btn("Handbrake", pedals).gameObject.AddComponent<RCCUIController>();
            ui.uiTextLabel = Make.Label("GasLabel", pedals, "Gas");
            ui.brakeLabel = Make.Label("BrakeLabel", pedals, "Brake");
            ui.handBrakeLabel = Make.Label("HandbrakeLabel", pedals, "Handbrake");
            Make.Btn("FireBtn", vehicleUI);
            Make.Btn("MissileBtn", vehicleUI);
            ui.missileCount_txt = Make.Label("MissileCount", vehicleUI);
            ui.PlayerHealthBar_Car = Make.Img("CarHealth", vehicleUI);
            Make.Btn("RefreshBtn", vehicleUI);
            Make.Btn("ControlSwitchBtn", vehicleUI);
            // UIManager gets the five vehicle prefabs in VehicleNames order, so an index into
            // PlayerList is an index into VehicleNames.
            ui.PlayerList = vehicles;
            ui.UIParent = canvas;
            ui.waitClimbUI = Make.Ui("WaitClimb", canvas, false);
            Make.Label("Text", ui.waitClimbUI, "Climbing...");
            ui.pausePanel = Make.Ui("PausePanel", canvas, false);
            ui.pausePanel.AddComponent<PauseUI>();
            Make.Label("Title", ui.pausePanel, "Paused");
            ui.EndMessage = Make.Ui("EndMessage", canvas, false);
            ui.EndingMsg_Title_txt = Make.Label("EndTitle", ui.EndMessage);
            ui.EndingMsg_txt = Make.Label("EndText", ui.EndMessage);
            ui.LoadingSceneObj = Make.Ui("LoadingPanel", canvas);
            ui.LoadingSceneObj.AddComponent<LaodingScene>().LoadingBar = Make.Img("LoadingBar", ui.LoadingSceneObj);
            ui.LevelComppleteUI_Prefab = LevelCompletePrefab();
            ui.GameOverUI_Prefab = GameOverPrefab();
            ui.MoneyPackTxt = Make.Prefab("MoneyPackTxt", true);
            ui.MoneyPackTxt.AddComponent<Text>();
            // Twenty-six tutorial panels, TutorialStep0 to TutorialStep25, each with one label;
            // the array index matches the number in the name.
            ui.TutorialSteps = new GameObject[26];
            for (int i = 0; i < 26; i++)
            {
                ui.TutorialSteps[i] = Make.Ui("TutorialStep" + i, canvas, false);
                Make.Label("Text", ui.TutorialSteps[i], "Tutorial step " + i);
            }

            // The player's input; the fighter camera sits under FighterUI and wakes with it, before the car camera.
            GameObject inputObj = Make.Obj("PlayerInputCtrl");
            // Make.Source is called with no clip before the AudioManager is added; the manager's
            // only sound entry is the clip named rope.
            Make.Source(inputObj, null);
            AudioManager audio = inputObj.AddComponent<AudioManager>();
            audio.sounds = new[] { new SoundInfo { audioName = "rope", audioClip = Make.Clip("rope") } };
            PlayerInputCtrl input = inputObj.AddComponent<PlayerInputCtrl>();
            input.audioManager = audio;
            // Movement tuning: the combat speeds are set below the plain ones, 1.5 against
            // walkSpeed 2 and 4 against runSpeed 5.
            input.walkThreshold = 0.2f;
            input.runThreshold = 0.8f;
            input.speed = 5;
            input.moveSpeed = 3;
            input.walkSpeed = 2;
            input.walkSpeedCombat = 1.5f;
            input.runSpeed = 5;
            input.runSpeedCombat = 4;
            input.MyPlayerObj = fighter;
            input.MiniMap = miniMap;
            input.FighterCamera = FighterCamera(fighterUI);
            // The car camera also carries the MainCamera tag; its motion blur starts disabled, and
            // UIManager, not PlayerInputCtrl, holds its RCCCarCamera.
            GameObject carCamera = At(Make.Obj("CarCamera"), 0, 3, -10);
            carCamera.tag = "MainCamera";
            carCamera.AddComponent<Camera>();
            ui.rccCarCamera = carCamera.AddComponent<RCCCarCamera>();
            carCamera.AddComponent<MotionBlur>().enabled = false;
            input.AllUI = allUI;
            input.FighterUI = fighterUI;
            input.VehicleUI = vehicleUI;
            GameObject stick = Make.Img("Joystick", fighterUI).gameObject;
            // Both joystick fields point at the same ETCJoystick on the Joystick image.
            input.joyStick = input.JoyStick = stick.AddComponent<ETCJoystick>();
            stick.AddComponent<JoystickManager>();
            input.playerUIController = Make.Ui("FighterControls", fighterUI);
            input.etcButton = Make.Btn("JumpBtn", input.playerUIController).gameObject.AddComponent<ETCButton>();
            Make.Btn("RopeBtn", input.playerUIController);
            Make.Btn("ModeBtn", input.playerUIController);
            // Melee mode first, combat mode second; only the combat panel is made with false, and
            // punch and kick go into the first while shoot and switch-weapon go into the second.
            input.Modes = new[] { Make.Ui("MeleeMode", input.playerUIController), Make.Ui("CombatMode", input.playerUIController, false) };
            Make.Btn("PunchBtn", input.Modes[0]);
            Make.Btn("KickBtn", input.Modes[0]);
            Make.Btn("ShootBtn", input.Modes[1]);
            Make.Btn("SwitchWeaponBtn", input.Modes[1]);
            // One button object serves as both PlayerInputCtrl.CarPickButton and
            // UIManager.CarPickerObj.
            input.CarPickButton = ui.CarPickerObj = Make.Btn("CarPickBtn", fighterUI, false).gameObject;
            // The please-wait image's CanvasGroup starts at alpha 0, so it is invisible until
            // something raises it.
            input.CGPleasewait = Make.Img("PleaseWait", canvas).gameObject.AddComponent<CanvasGroup>();
            input.CGPleasewait.alpha = 0;

            // The vehicle-enemy spawner; its first wave stands on the east road's waypoints.
            GameSceneController gsc = Make.Obj("GameSceneController").AddComponent<GameSceneController>();
            // PlayerInputCtrl holds the spawner as its GameController.
            input.GameController = gsc;
            // Eight waypoints on a straight road at x 80, from z 0 to z 140 in steps of 20.
            gsc.rccWayPointContainer = Path("EnemyRoad", gsc.gameObject, Enumerable.Range(0, 8).Select(i => new Vector3(80, 0, i * 20)).ToArray());
            gsc.EnemyPrefab = enemyCar;
            gsc.MP = new GameSceneController.MissionProgression[10];
            // Integer division gives each level's pair: A is 1 for levels 1 to 5 and 2 for levels
            // 6 to 10, and B steps up every three levels (0,0,0,1,1,1,2,2,2,3); level 8 (i = 7)
            // gets A 2 and B 2.
            for (int i = 0; i < 10; i++)
                gsc.MP[i] = new GameSceneController.MissionProgression { A = 1 + i / 5, B = i / 3 };
            // Both arrays are copies, so changes the spawner makes at run time leave
            // MainMenuScene.Targets and LevelTimes as they are.
            gsc.TotalNoOfEnemiesInEachLevel = (int[])MainMenuScene.Targets.Clone();
            gsc.TotalTimeToCompleteLevel = (int[])LevelTimes.Clone();
            // Skyboxes, environment textures and light colours are index-aligned pairs: entry 0 is
            // day, entry 1 dusk.
            gsc.skyboxList = new[] { Make.Mat("Skybox_Day"), Make.Mat("Skybox_Dusk") };
            gsc.Env_Textures = new Texture[] { Make.Tex("city_day"), Make.Tex("city_dusk") };
            gsc.lightList = new[] { new Color32(255, 244, 214, 255), new Color32(255, 170, 120, 255) };
            gsc.directionalLight = light;
            // One player start per mission: mission 1 at the origin, mission 2 ten units along z;
            // MissionWiseEnemyPosition likewise holds one value per mission.
            gsc.MissionWisePlayerPosition = new[] { At(Make.Obj("Mission1PlayerPos", gsc.gameObject), 0, 0, 0).transform,
                At(Make.Obj("Mission2PlayerPos", gsc.gameObject), 0, 0, 10).transform };
            gsc.MissionWiseEnemyPosition = new[] { 0, 2 };
            gsc.Environment = Make.Mat("Environment");

            // Two missions of ten levels; MissionHandler wakes the selected level.
            MissionHandler missions = Make.Obj("MissionHandler").AddComponent<MissionHandler>();
            // Both missions get the same handler and enemy prefabs; only the index changes their
            // names.
            missions.Missions = new Mission[2];
            for (int m = 0; m < 2; m++)
                missions.Missions[m] = BuildMission(m, missions, gangster, enemyCar, markers);

            // Props: flying state, crane rope, cameras, heli, rings, billboard.
            Make.Obj("FlyingManager").AddComponent<FlyingManager>();
            // The hook is parented to the crane and placed 8 units below it, y 12 against 20.
            GameObject crane = At(Make.Obj("Crane"), 40, 20, 10);
            GameObject hook = At(Make.Obj("Hook", crane), 40, 12, 10);
            GameObject craneRope = Make.Obj("CraneRope", crane);
            craneRope.AddComponent<LineRenderer>();
            RealisticRopeWithOutSpring verlet = craneRope.AddComponent<RealisticRopeWithOutSpring>();
            // RopeIsConnectTo receives the crane's position as a Vector3 value taken now, while
            // the hook is handed over as a Transform that follows any later move.
            verlet.RopeIsConnectTo = crane.transform.position;
            verlet.RopeisHangedFrom = hook.transform;
            GameObject heli = At(Make.Obj("Helicopter"), 20, 25, 60);
            heli.AddComponent<Heli>();
            Make.Obj("Rotor", heli).AddComponent<Rotaion>();
            GameObject orbit = At(Make.Obj("OrbitCamera"), 20, 28, 45);
            orbit.AddComponent<Camera>();
            // The orbit camera gets the helicopter's Transform as its target.
            orbit.AddComponent<CameraCustomControls>().target = heli.transform;
            GameObject rig = At(Make.Obj("ActionCameraRig"), 0, 0, 0);
            ActionCameraOnEnd action = rig.AddComponent<ActionCameraOnEnd>();
            // Two viewpoints six units to either side and three up, aimed at a target one unit
            // above the rig's origin; the action camera is a child of the rig made with false.
            action.points = new[] { At(Make.Obj("ActionPoint1", rig), 6, 3, 6).transform, At(Make.Obj("ActionPoint2", rig), -6, 3, 6).transform };
            action.target = At(Make.Obj("ActionTarget", rig), 0, 1, 0).transform;
            action.ActionCamera = Make.Obj("ActionCamera", rig, false);
            action.ActionCamera.AddComponent<Camera>();
            GameObject slider = At(Make.Obj("WorldSlider"), 0, 4, 20);
            // The world slider follows the fighter camera's Transform, which exists because
            // FighterCamera ran earlier in Build.
            slider.AddComponent<FollowSlider>().target = input.FighterCamera.transform;
            // Three rings in a row at x -10, 0 and 10, 18 units up and 20 along z, each with a
            // ring material and CircleRings.
            for (int i = 0; i < 3; i++)
            {
                GameObject ring = At(Make.Obj("Ring" + (i + 1)), -10 + i * 10, 18, 20);
                ring.AddComponent<MeshRenderer>().sharedMaterial = Make.Mat("ring");
                ring.AddComponent<CircleRings>();
            }
            GameObject billboard = At(Make.Obj("Billboard"), -20, 8, 24);
            // The same MeshRenderer becomes Tiling.rend and, fetched again by GetComponent,
            // receives the billboard material.
            billboard.AddComponent<Tiling>().rend = billboard.AddComponent<MeshRenderer>();
            billboard.GetComponent<MeshRenderer>().sharedMaterial = Make.Mat("billboard");

            // The Obi rope between two posts.
            ObiSolver solver = Make.Obj("ObiSolver").AddComponent<ObiSolver>();
            GameObject obi = At(Make.Obj("ObiRope"), -40, 0, 10);
            obi.AddComponent<MeshRenderer>();
            ObiRopeHelper helper = obi.AddComponent<ObiRopeHelper>();
            helper.solver = solver;
            // The rope section is a fresh ScriptableObject created at build time.
            helper.section = ScriptableObject.CreateInstance<ObiRopeSection>();
            helper.material = Make.Mat("rope");
            // The rope's two ends are 10 units apart along z at height 6, on the rope object's x.
            helper.start = At(Make.Obj("RopeStart", obi), -40, 6, 10).transform;
            helper.end = At(Make.Obj("RopeEnd", obi), -40, 6, 20).transform;

            // Both remaining parts need only the canvas.
            RacePanel(canvas);
            TouchDemos(canvas);
        }

        /// <summary>
        /// Builds one mission: its root, props and closed objects, three reset triggers and ten
        /// levels. Each level gets a game object, an active-objects object and a deactive-objects
        /// object under the mission root, and its LevelProperties is filled from the per-level
        /// tables by the level index l. Missions 1 and 2 therefore get identical levels under
        /// different names, such as Mission1Level3 and Mission2Level3.
        /// </summary>
        static Mission BuildMission(int m, MissionHandler handler, GameObject gangster, GameObject enemyCar, Sprite[] markers)
        {
            string name = "Mission" + (m + 1);
            Mission mission = new Mission { Name = name, MissionGame = Make.Obj(name, null, false), ActiveObjects = Make.Obj(name + "Props"),
                DeactiveObjects = Make.Obj(name + "Closed"), Levels = new Level[10] };
            // Three reset triggers tagged ResetPlayerPos, at x -15, 0 and 15 and z 45, 75 and 105,
            // all belonging to the mission's props.
            for (int i = 0; i < 3; i++)
            {
                GameObject reset = At(Make.Obj("ResetPlayerPos" + (i + 1), mission.ActiveObjects), -15 + i * 15, 0.5f, 45 + i * 30);
                reset.tag = "ResetPlayerPos";
                Make.Collider<BoxCollider>(reset, new Vector3(6, 2, 6), true);
            }
            for (int l = 0; l < 10; l++)
            {
                string ln = name + "Level" + (l + 1);
                GameObject game = Make.Obj(ln, mission.MissionGame, false);
                GameObject active = Make.Obj(ln + "Active", mission.MissionGame, false);
                mission.Levels[l] = new Level { Name = ln, LevelGame = game, ActiveObjects = active,
                    DeactiveObjects = Make.Obj(ln + "Deactive", mission.MissionGame) };
                // Each level's game object gets a NavMeshAgent beside its LevelProperties.
                game.AddComponent<NavMeshAgent>();
                LevelProperties lp = game.AddComponent<LevelProperties>();
                // V starts in a vehicle; F and W start on foot, and W also sets IsWithVehicle,
                // moves the vehicle spawn to x 6 and adds a CarPicker trigger there. Level 2 is W:
                // fighter start, vehicle spawn at (6, 0, 2), picker at (6, 0.5, 2).
                char start = Starts[l];
                lp.StartingControls = start == 'V' ? LevelProperties.MyTypeOfPlayer.Vehicle : LevelProperties.MyTypeOfPlayer.Fighter;
                lp.IsWithVehicle = start == 'W';
                lp.PlayerVehicle = new LevelProperties.PlayerSetting { Name = "Player Vehicle" };
                lp.Vehicle_Enemy_Prefab = enemyCar;
                lp.Fighter_Enemy_Prefab = gangster;
                lp.LevelTime = LevelTimes[l];
                lp.missionHandler = handler;
                lp.mapMarkers = markers;
                lp.IsSpawnFighterEnemies = true;
                lp.FighterEnemies = new LevelProperties.EnemyFighters[4];
                // All four fighter entries exist even when a count is 0; each gets EnemyType t +
                // 1, a name from that value and its count from the level's Fighters row.
                for (int t = 0; t < 4; t++)
                    lp.FighterEnemies[t] = new LevelProperties.EnemyFighters { Name = ((LevelProperties.EnemyFighters.EnemyType)(t + 1)).ToString(),
                        EnemyFighterType = (LevelProperties.EnemyFighters.EnemyType)(t + 1), Count = Fighters[l][t] };
                // Only level 6 is crowded; it gets three crowd groups, all Normal, with counts 2,
                // 0 and 1, and every other level gets an empty array.
                lp.IsCrowded = l == 5;
                lp.dangerEnemyFighter = new LevelProperties.EnemyFighters[lp.IsCrowded ? 3 : 0];
                for (int c = 0; c < lp.dangerEnemyFighter.Length; c++)
                    lp.dangerEnemyFighter[c] = new LevelProperties.EnemyFighters { Name = "Crowd" + (c + 1), Count = new[] { 2, 0, 1 }[c],
                        EnemyFighterType = LevelProperties.EnemyFighters.EnemyType.Normal };
                // Each level's own six waypoints trace a rectangle: along z 60 from x -30 to 30,
                // then back along z 110 from x 30 to -30. All of the level's vehicle enemies share
                // this one path.
                RCCAIWaypointsContainer path = Path("EnemyPath", game, new Vector3(-30, 0, 60), new Vector3(0, 0, 60), new Vector3(30, 0, 60),
                    new Vector3(30, 0, 110), new Vector3(0, 0, 110), new Vector3(-30, 0, 110));
                // The enemy vehicle entries are named EnemyVehicle1 upward, their type from the
                // table and their spawning index their position in the row.
                int[] vt = VehicleEnemies[l];
                lp.VehicleEnemies = new LevelProperties.EnemyVehicles[vt.Length];
                for (int v = 0; v < vt.Length; v++)
                    lp.VehicleEnemies[v] = new LevelProperties.EnemyVehicles { Name = "EnemyVehicle" + (v + 1),
                        EnemyVehicleType = (LevelProperties.EnemyVehicles.EnemyType)vt[v], spwaningIndex = v, path = path };
                // The enemy spawn moves one unit further along z per level: z 14 for level 1, z 23
                // for level 10.
                lp.enemySP = At(Make.Obj("EnemySpawn", game), 0, 0, 14 + l).transform;
                lp.spawnPointForPlayerFighter = At(Make.Obj("FighterSpawn", game), 0, 0, 0).transform;
                // Only W levels shift the vehicle spawn sideways, onto the car picker's x.
                lp.spawnPointForPlayerVehicle = At(Make.Obj("VehicleSpawn", game), start == 'W' ? 6 : 0, 0, 2).transform;
                lp.humanSP = new[] { At(Make.Obj("HumanSpawn1", game), -12, 0, 18).transform,
                    At(Make.Obj("HumanSpawn2", game), 12, 0, 18).transform };
                lp.vehicleSP = new[] { At(Make.Obj("VehicleSpawn1", game), -30, 0, 60).transform,
                    At(Make.Obj("VehicleSpawn2", game), 30, 0, 60).transform };
                // The end point is a 10 by 3 by 10 trigger tagged EndPoint, 150 units along z.
                lp.Endpoint = At(Make.Obj("EndPoint", game), 0, 0.5f, 150);
                lp.Endpoint.tag = "EndPoint";
                Make.Collider<BoxCollider>(lp.Endpoint, new Vector3(10, 3, 10), true);
                // Only the first level of each mission places the bat and gun pickups, among its
                // active objects.
                if (l == 0)
                {
                    Pickup("BatWeapon", active, 2.5f, 3);
                    Pickup("GunWeapon", active, -2.5f, 3);
                }
                if (lp.IsWithVehicle)
                {
                    GameObject picker = At(Make.Obj("CarPicker", active), 6, 0.5f, 2);
                    picker.tag = "CarPicker";
                    Make.Collider<BoxCollider>(picker, new Vector3(8, 3, 8), true);
                }
            }
            return mission;
        }

        /// <summary>
        /// The tag equals the object name, and the unit box collider is given no trigger argument,
        /// unlike the other markers here; a Model child holds the renderer.
        /// </summary>
        static void Pickup(string tag, GameObject parent, float x, float z)
        {
            GameObject pickup = At(Make.Obj(tag, parent), x, 0.5f, z);
            pickup.tag = tag;
            Make.Collider<BoxCollider>(pickup, Vector3.one);
            Make.Obj("Model", pickup).AddComponent<MeshRenderer>();
        }

        /// <summary>
        /// Adds one child waypoint per point, named Waypoint0 upward, and appends each transform to
        /// the container's waypoints list in the order given.
        /// </summary>
        static RCCAIWaypointsContainer Path(string name, GameObject parent, params Vector3[] points)
        {
            RCCAIWaypointsContainer path = Make.Obj(name, parent).AddComponent<RCCAIWaypointsContainer>();
            for (int i = 0; i < points.Length; i++)
                path.waypoints.Add(At(Make.Obj("Waypoint" + i, path.gameObject), points[i].x, points[i].y, points[i].z).transform);
            return path;
        }

        /// <summary>
        /// Sets the world position even for children, and returns the same object so creation and
        /// placement fit in one expression.
        /// </summary>
        static GameObject At(GameObject go, float x, float y, float z)
        {
            go.transform.position = new Vector3(x, y, z);
            return go;
        }

        // The fighter camera: rope ray, line, blur; wakes with FighterUI once a fighter (and its RopePoint) exists.
        static Camera FighterCamera(GameObject fighterUI)
        {
            // The fighter camera is a child of FighterUI, placed 3 up and 8 back from the origin,
            // and tagged MainCamera like the car camera.
            GameObject cam = At(Make.Obj("FighterCamera", fighterUI), 0, 3, -8);
            cam.tag = "MainCamera";
            Camera camera = cam.AddComponent<Camera>();
            RopeRay ray = cam.AddComponent<RopeRay>();
            // Neither a Rigidbody nor a LineRenderer is added in this method; these reads take the
            // ones present after RopeRay is added, so they must stay after that line.
            cam.GetComponent<Rigidbody>().isKinematic = true;
            ray.line = cam.GetComponent<LineRenderer>();
            ray.lineMat = Make.Mat("rope_line");
            ray.motionBlurEffect = cam.AddComponent<MotionBlur>();
            GameObject hitPoint = Make.Prefab("RopeHitPoint");
            hitPoint.AddComponent<ParticleSystem>();
            // hitPointObj is a non-public field of RopeRay set by reflection; if it is renamed,
            // GetField returns null and this line throws.
            typeof(RopeRay).GetField("hitPointObj", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ray, hitPoint);
            return camera;
        }

        // Prefabs: the fighter, the player's vehicles, the gangster, the enemy vehicle and what they fire or drop.
        static GameObject FighterPrefab(BulletCS bullet, GameObject hitFx, AudioClip[] hits, Sprite marker)
        {
            // The fighter prefab: PlayerCtrl with its Animator, agent and character controller, a
            // gun with a bomb, five melee hitboxes, detection, map marker, health bar and two
            // tagged anchor children.
            GameObject f = Make.Prefab("Fighter Player");
            f.tag = "FighterPlayer";
            Make.Source(f, null);
            PlayerCtrl pc = f.AddComponent<PlayerCtrl>();
            pc.myAnim = f.AddComponent<Animator>();
            pc.navMeshAgent = f.AddComponent<NavMeshAgent>();
            pc.characterController = f.AddComponent<CharacterController>();
            // The character controller's centre sits one unit above the object's origin.
            pc.characterController.center = new Vector3(0, 1, 0);
            // The bomb prefab gets a Rigidbody and a sphere collider built from (0.2, 0, 0).
            pc.gun = Gun(f, bullet);
            pc.gun.BombPrefab = Make.Prefab("Bomb");
            pc.gun.BombPrefab.AddComponent<Rigidbody>();
            Make.Collider<SphereCollider>(pc.gun.BombPrefab, new Vector3(0.2f, 0, 0));
            pc.gun.bombThrowSound = Make.Clip("bomb_throw");
            // Melee writes the five hitbox colliders straight into PlayerCtrl's fields through out
            // parameters; the gangster prefab fills its own fields the same way.
            Melee(f, hitFx, hits, out pc.RightHandCollider, out pc.LeftHandCollider, out pc.RightFootCollider, out pc.LeftFootCollider,
                out pc.BatCollider);
            f.AddComponent<Detection>().PickUpSound = Make.Clip("pickup");
            f.AddComponent<MapMarker>().markerSprite = marker;
            f.AddComponent<EnemyLocator>().healthBar = Make.Img("HealthBar", f);
            // RopePoint and CameraLookAt are tagged with their own names, placed with At at world
            // positions.
            At(Make.Obj("RopePoint", f), 0.3f, 1.5f, 0).tag = "RopePoint";
            At(Make.Obj("CameraLookAt", f), 0, 1.6f, 0).tag = "CameraLookAt";
            return f;
        }

        /// <summary>
        /// Builds five hitboxes as children of owner: two hands with separate tags, two feet that
        /// share the tag Foot, and a bat capsule tagged Bat.
        /// </summary>
        static void Melee(GameObject owner, GameObject fx, AudioClip[] hits, out SphereCollider rHand, out SphereCollider lHand,
            out SphereCollider rFoot, out SphereCollider lFoot, out CapsuleCollider bat)
        {
            rHand = Hitbox<SphereCollider>(owner, "RightHand", "RHand", new Vector3(0.4f, 1.3f, 0.4f), fx, hits);
            lHand = Hitbox<SphereCollider>(owner, "LeftHand", "LHand", new Vector3(-0.4f, 1.3f, 0.4f), fx, hits);
            rFoot = Hitbox<SphereCollider>(owner, "RightFoot", "Foot", new Vector3(0.2f, 0.2f, 0.4f), fx, hits);
            lFoot = Hitbox<SphereCollider>(owner, "LeftFoot", "Foot", new Vector3(-0.2f, 0.2f, 0.4f), fx, hits);
            bat = Hitbox<CapsuleCollider>(owner, "BatHit", "Bat", new Vector3(0.5f, 1.2f, 0.8f), fx, hits);
            // The bat's radius and height are set after Hitbox, replacing what Make.Collider gave
            // it from the vector.
            bat.radius = 0.1f;
            bat.height = 0.8f;
        }

        /// <summary>
        /// Each hitbox is a child at a local offset, with a collider built from (0.15, 0, 0), a
        /// kinematic Rigidbody so physics does not move it, and a DamageEffectManager holding the
        /// shared hit effect and hit sounds.
        /// </summary>
        static T Hitbox<T>(GameObject owner, string name, string tag, Vector3 pos, GameObject fx, AudioClip[] hits) where T : Collider
        {
            GameObject go = Make.Obj(name, owner);
            go.tag = tag;
            go.transform.localPosition = pos;
            T c = Make.Collider<T>(go, new Vector3(0.15f, 0, 0));
            go.AddComponent<Rigidbody>().isKinematic = true;
            DamageEffectManager d = go.AddComponent<DamageEffectManager>();
            d.Effect = fx;
            d.HitSounds = hits;
            return c;
        }

        /// <summary>
        /// One GunCS holding a MyWeaponSystem per WeaponNames entry, each weapon a child object
        /// named after it. Slot 2 fires every 0.12 against 0.3 for the rest and starts with 30
        /// bullets against 12; every slot has capacity 40.
        /// </summary>
        static GunCS Gun(GameObject owner, BulletCS bullet)
        {
            GunCS gun = owner.AddComponent<GunCS>();
            gun.Weapons = new GunCS.MyWeaponSystem[WeaponNames.Length];
            for (int i = 0; i < WeaponNames.Length; i++)
            {
                GameObject w = Make.Obj(WeaponNames[i], owner, false);
                GunCS.MyWeaponSystem ws = new GunCS.MyWeaponSystem { _Name = WeaponNames[i], Weapon = w, _ShootInterval = i == 2 ? 0.12f : 0.3f,
                    _BulletCapacity = 40, _BulletCount = i == 2 ? 30 : 12 };
                // Pistol and Rifle, slots 1 and 2, get the bullet prefab, a Muzzle child with
                // particles, and clips named from the weapon in lower case, "pistol_shot" and
                // "rifle_shot".
                if (i == 1 || i == 2)
                {
                    ws._BulletPrefab = bullet;
                    ws._ShotParticles = At(Make.Obj("Muzzle", w), 0, 1.4f, 1.2f).AddComponent<ParticleSystem>();
                    ws._ShotSound = Make.Clip(WeaponNames[i].ToLower() + "_shot");
                    ws._EmptySound = Make.Clip("empty");
                    ws._ReloadSound = Make.Clip("reload");
                }
                gun.Weapons[i] = ws;
            }
            return gun;
        }

        /// <summary>
        /// A shot prefab with the given tag, a Rigidbody, a small sphere collider and the shared
        /// hit effect; Build adds a ConstantForce only to the two bullet prefabs.
        /// </summary>
        static BulletCS Bullet(string name, string tag, GameObject hitFx)
        {
            GameObject b = Make.Prefab(name);
            b.tag = tag;
            // The Rigidbody is not made kinematic, so the ConstantForce Build adds can push the
            // bullet.
            b.AddComponent<Rigidbody>();
            Make.Collider<SphereCollider>(b, new Vector3(0.1f, 0, 0));
            BulletCS bullet = b.AddComponent<BulletCS>();
            bullet.HitEffect = hitFx;
            return bullet;
        }

        /// <summary>
        /// The money drop is a root with one MoneyStack child carrying MoneyPack and a trigger box.
        /// </summary>
        static GameObject MoneyPrefab()
        {
            GameObject money = Make.Prefab("MoneyGift");
            GameObject stack = Make.Obj("MoneyStack", money);
            stack.AddComponent<MoneyPack>();
            Make.Collider<BoxCollider>(stack, Vector3.one, true);
            return money;
        }

        /// <summary>
        /// A player vehicle: kinematic Rigidbody, PlayerController wired to its RCC controller and
        /// WeaponController, a Body child tagged Player, two launchers, an exit point and a
        /// control-settings child pointing back at the same RCC controller.
        /// </summary>
        static GameObject VehiclePrefab(string name, BulletCS bullet, BulletCS missile, Sprite marker)
        {
            GameObject v = Make.Prefab(name);
            v.tag = "VehiclePlayer";
            v.AddComponent<Rigidbody>().isKinematic = true;
            PlayerController pc = v.AddComponent<PlayerController>();
            pc.rccCarController = v.AddComponent<RCCCarControllerV2>();
            pc.weaponController = v.AddComponent<WeaponController>();
            v.AddComponent<MapMarker>().markerSprite = marker;
            pc.player = Make.Obj("Body", v);
            pc.player.tag = "Player";
            // A 2 by 1.5 by 4 box whose centre is raised 0.75, so its bottom is at the body's
            // origin.
            Make.Collider<BoxCollider>(pc.player, new Vector3(2, 1.5f, 4)).center = new Vector3(0, 0.75f, 0);
            Vector3 front = new Vector3(0, 1, 2.6f);
            // Both launchers share one local position 1 up and 2.6 forward: index 0 fires the
            // bullet, index 1 the missile.
            pc.weaponLauncher = new[] { Launcher("Gun", v, front, bullet, false), Launcher("MissileLauncher", v, front, missile, true) };
            At(Make.Obj("ExitPoint", v), -2.5f, 0, 0).AddComponent<PlayerVehicleSpawnPoint>();
            Make.Obj("ControlSettings", v).AddComponent<CarControlSettings>().carControllerObj = pc.rccCarController;
            return v;
        }

        /// <summary>
        /// The shot's GameObject goes into Missile for bullets as well; isFireMissile tells the two
        /// kinds apart.
        /// </summary>
        static WeaponLauncher Launcher(string name, GameObject parent, Vector3 local, BulletCS shot, bool missile)
        {
            WeaponLauncher launcher = Make.Obj(name, parent).AddComponent<WeaponLauncher>();
            launcher.transform.localPosition = local;
            launcher.Missile = shot.gameObject;
            launcher.isFireMissile = missile;
            return launcher;
        }

        /// <summary>
        /// The root holds the map marker and health bar, while the child Thug carries the Enemy
        /// tag, colliders, Gangster, gun and hitboxes; the root is returned.
        /// </summary>
        static GameObject GangsterPrefab(BulletCS bullet, GameObject fx, AudioClip[] hits, GameObject money, Sprite[] markers)
        {
            GameObject root = Make.Prefab("Gangster");
            Make.Source(root, null);
            root.AddComponent<MapMarker>();
            root.AddComponent<EnemyLocator>().healthBar = Make.Img("HealthBar", root);
            GameObject body = Make.Obj("Thug", root);
            body.tag = "Enemy";
            Make.Source(body, null);
            body.AddComponent<Rigidbody>().isKinematic = true;
            // A capsule 1.8 tall centred 0.9 up, spanning from the body's origin to 1.8.
            CapsuleCollider capsule = body.AddComponent<CapsuleCollider>();
            capsule.radius = 0.4f;
            capsule.height = 1.8f;
            capsule.center = new Vector3(0, 0.9f, 0);
            // The Detected child holds a trigger sphere built from (2, 0, 0).
            Make.Collider<SphereCollider>(Make.Obj("Detected", body), new Vector3(2, 0, 0), true);
            Gangster g = body.AddComponent<Gangster>();
            g.Anim = body.AddComponent<Animator>();
            g.Agent = body.AddComponent<NavMeshAgent>();
            g.Gun = Gun(body, bullet);
            g.MainBody = Make.Obj("Model", body).transform;
            g.Skin = Make.Obj("Skin", g.MainBody.gameObject).AddComponent<SkinnedMeshRenderer>();
            // Three material slots in order face, skin and uniform; Faces and Uniforms hold two
            // and three alternatives for those slots.
            g.Skin.sharedMaterials = new[] { Make.Mat("face"), Make.Mat("skin"), Make.Mat("uniform") };
            g.Faces = new[] { Make.Mat("face_1"), Make.Mat("face_2") };
            g.Uniforms = new[] { Make.Mat("uniform_1"), Make.Mat("uniform_2"), Make.Mat("uniform_3") };
            g.totalHealth = 100;
            g.AlertRange = 20;
            g.AttackRange = 30;
            g.MoneyPack = money;
            g.mapMarkers = markers;
            Melee(body, fx, hits, out g.RightHandCollider, out g.LeftHandCollider, out g.RightFootCollider, out g.LeftFootCollider,
                out g.BatCollider);
            return root;
        }

        /// <summary>
        /// The enemy vehicle's Destroyer, disabled at build, holds the RCC components, animator,
        /// marker and EnemyController.
        /// </summary>
        static GameObject EnemyVehiclePrefab(BulletCS bullet, BulletCS missile, GameObject money)
        {
            GameObject root = Make.Prefab("EnemyVehicle");
            root.tag = "Enemy";
            root.AddComponent<Rigidbody>().isKinematic = true;
            Destroyer d = root.AddComponent<Destroyer>();
            d.enabled = false;
            d.rccCarControllerV2 = root.AddComponent<RCCCarControllerV2>();
            d.rccAICarController = root.AddComponent<RCCAICarController>();
            d.anim = root.AddComponent<Animator>();
            d.rccCharacterController = root.AddComponent<RCCCharacterController>();
            d.rccCameraConfig = root.AddComponent<RCCCarCameraConfig>();
            d.mapMarker = root.AddComponent<MapMarker>();
            root.AddComponent<EnemyLocator>().healthBar = Make.Img("HealthBar", root);
            // EnemyController and Destroyer reference each other, and the controller uses the
            // Destroyer's Animator.
            EnemyController ec = d.enemyControlller = root.AddComponent<EnemyController>();
            ec.destroyer = d;
            ec.enemyAnimator = d.anim;
            ec.enemyCollider = Make.Obj("CarBody", root);
            ec.enemyCollider.AddComponent<MeshRenderer>().sharedMaterial = Make.Mat("enemy_car");
            Make.Collider<BoxCollider>(ec.enemyCollider, new Vector3(2, 1.5f, 4)).center = new Vector3(0, 0.75f, 0);
            // Placed with At, so Platform is at world height 1.5 and Gunner at 2.
            ec.enemyPanel = At(Make.Obj("Platform", root), 0, 1.5f, 0);
            ec.Enemy = At(Make.Obj("Gunner", ec.enemyPanel), 0, 2, 0);
            ec.enemyModel = Make.Obj("GunnerModel", ec.Enemy);
            ec.enemyModel.AddComponent<SkinnedMeshRenderer>().sharedMaterials =
                new[] { Make.Mat("gunner_face"), Make.Mat("gunner_skin"), Make.Mat("gunner_uniform") };
            ec.rifle = Make.Obj("Rifle", ec.Enemy);
            ec.rocket = Make.Obj("Rocket", ec.Enemy);
            Vector3 muzzle = new Vector3(0, 0, 1.2f);
            // The gun launcher hangs under Rifle and the missile launcher under Rocket, both 1.2
            // ahead of their parent.
            ec.weaponLauncher = new[] { Launcher("GunLauncher", ec.rifle, muzzle, bullet, false),
                Launcher("MissileLauncher", ec.rocket, muzzle, missile, true) };
            ec.enemyHandPos = Make.Obj("Hand", ec.Enemy);
            // The mine is built with a trigger box, the grenade with a solid one; Throwable picks
            // the script from that flag.
            ec.minePrefab = Throwable("Mine", true);
            ec.grenadePrefab = Throwable("Grenade", false);
            // Five vehicle textures, enemy_car_0 to enemy_car_4, and three gunner textures.
            ec.vehicleTextures = new Texture[5];
            for (int i = 0; i < 5; i++)
                ec.vehicleTextures[i] = Make.Tex("enemy_car_" + i);
            ec.enemyTextures = new Texture[] { Make.Tex("gunner_1"), Make.Tex("gunner_2"), Make.Tex("gunner_3") };
            // Hood, door and wheel children go to Destroyer.Obj beside its explosion, cash prefab
            // and a price of 100.
            d.Obj = new[] { Make.Obj("Hood", root), Make.Obj("Door", root), Make.Obj("Wheel", root) };
            d.explosionObj = Explosion(root);
            d.cashPrefab = money;
            d.CashPrice = 100;
            return root;
        }

        /// <summary>
        /// Each throwable gets a Rigidbody, a 0.4 box and its own Explosion child; trigger true
        /// makes it a Mine, false a Grenade.
        /// </summary>
        static GameObject Throwable(string name, bool trigger)
        {
            GameObject go = Make.Prefab(name);
            go.AddComponent<Rigidbody>();
            Make.Collider<BoxCollider>(go, Vector3.one * 0.4f, trigger);
            if (trigger)
                go.AddComponent<Mine>().explosionObj = Explosion(go);
            else
                go.AddComponent<Grenade>().explosionObj = Explosion(go);
            return go;
        }

        /// <summary>
        /// The explosion child carries Detonator and DetonatorForce, both disabled at build.
        /// </summary>
        static GameObject Explosion(GameObject parent)
        {
            GameObject boom = Make.Obj("Explosion", parent);
            boom.AddComponent<Detonator>().enabled = false;
            boom.AddComponent<DetonatorForce>().enabled = false;
            return boom;
        }

        // UI prefabs: popup, level complete, game over, race results.
        static GameObject LevelCompletePrefab()
        {
            // Its Source gets the level-complete clip with true as third argument; the coin,
            // time-bonus and total labels start at "0", and the button and loading groups are made
            // with false.
            GameObject panel = Make.Prefab("LevelCompletePanel", true);
            Make.Source(panel, Make.Clip("level_complete"), true);
            LevelCompleteUI complete = panel.AddComponent<LevelCompleteUI>();
            Make.Label("Title", panel, "Level Complete");
            complete.coin_lbl = Make.Label("Coins", panel, "0");
            complete.timer_lbl = Make.Label("TimeBonus", panel, "0");
            complete.total_lbl = Make.Label("Total", panel, "0");
            complete.btnPanel = Make.Ui("Buttons", panel, false);
            Make.Btn("HomeBtn", complete.btnPanel);
            Make.Btn("ReplayBtn", complete.btnPanel);
            Make.Btn("NextBtn", complete.btnPanel);
            complete.ref_loading = Make.Ui("Loading", panel, false);
            Make.Label("Text", complete.ref_loading, "Loading...");
            return panel;
        }

        /// <summary>
        /// Built like the level-complete panel, with its own clip, but without score labels or a
        /// separate button group.
        /// </summary>
        static GameObject GameOverPrefab()
        {
            GameObject panel = Make.Prefab("GameOverPanel", true);
            Make.Source(panel, Make.Clip("game_over"), true);
            GameOverUI over = panel.AddComponent<GameOverUI>();
            Make.Label("Title", panel, "Game Over");
            Make.Btn("HomeBtn", panel);
            Make.Btn("ReplayBtn", panel);
            over.ref_loading = Make.Ui("Loading", panel, false);
            Make.Label("Text", over.ref_loading, "Loading...");
            return panel;
        }

        // The race setup: inactive panel with its labels; cars and checkpoints on the track.
        static void RacePanel(GameObject canvas)
        {
            // The two finish panels are registered with the engine as resources under their own
            // names instead of being placed in the scene.
            Engine.AddResource("FinishPanel", Finish("FinishPanel", "Car destroyed"));
            Engine.AddResource("GameFinishPanel", Finish("GameFinishPanel", "Race finished"));
            GameObject panel = Make.Ui("RacePanel", canvas, false);
            calculatePosition race = panel.AddComponent<calculatePosition>();
            GameObject track = Make.Obj("RaceTrack");
            // All five player race cars start at the same spot, (-204, 0, -200); the three AI cars
            // line up at x -200, -196 and -192.
            race.playerCars = new GameObject[5];
            for (int i = 0; i < 5; i++)
                race.playerCars[i] = At(Make.Obj("Race" + VehicleNames[i], track), -204, 0, -200);
            race.totalAICars = new GameObject[3];
            for (int i = 0; i < 3; i++)
                race.totalAICars[i] = At(Make.Obj("RaceAI" + (i + 1), track), -200 + i * 4, 0, -200);
            // The formula puts four checkpoints around (-200, -100): i 0 at (-200, -200), i 1 at
            // (-100, -100), i 2 at (-200, 0) and i 3 at (-300, -100).
            race.cams = new GameObject[4];
            for (int i = 0; i < 4; i++)
                race.cams[i] = At(Make.Obj("Checkpoint" + (i + 1), track), -200 + (i % 2) * (200 - i * 100), 0, i % 2 == 0 ? -200 + i * 100 : -100);
            race.positionLabel = Make.Label("Position", panel);
            race.lapsLabel = Make.Label("Laps", panel);
            race.wrongWay = Make.Label("WrongWay", panel);
            race.gameOverHealthLabel = Make.Label("Health", panel);
            race.wrongWayImg = Make.Img("WrongWayImg", panel, false).gameObject;
            race.startGameButton = Make.Btn("StartRaceBtn", panel).gameObject;
            race.resetCar = Make.Btn("ResetCarBtn", panel).gameObject;
            // Four countdown images named Counter3, Counter2, Counter1 and CounterGo, in that
            // order.
            race.counterSprites = new GameObject[4];
            for (int i = 0; i < 4; i++)
                race.counterSprites[i] = Make.Img("Counter" + (i == 3 ? "Go" : (3 - i).ToString()), panel).gameObject;
            // The race menu is the one object here tagged menuUI.
            Make.Ui("RaceMenu", panel).tag = "menuUI";
        }

        /// <summary>
        /// A finish panel is a prefab holding one title label with the given text.
        /// </summary>
        static GameObject Finish(string name, string text)
        {
            GameObject panel = Make.Prefab(name, true);
            Make.Label("Title", panel, text);
            return panel;
        }

        // The touch demos: two picked cubes, two extra cameras, the layer and camera toggles.
        static void TouchDemos(GameObject canvas)
        {
            // The touch demos stand 300 units along x, clear of the city.
            GameObject demo = At(Make.Obj("TouchDemo"), 300, 0, 0);
            demo.AddComponent<CubeSelect>();
            GameObject[] cubes = new GameObject[2];
            Camera[] cams = new Camera[2];
            for (int i = 0; i < 2; i++)
            {
                cubes[i] = At(Make.Obj("Cube", demo), 300 + i * 10, 1, 0);
                // The first cube is on layer 0 and the second on layer 9; each gets a camera 6
                // units back along z, named Camera2 and Camera3.
                cubes[i].layer = i == 0 ? 0 : 9;
                Make.Collider<BoxCollider>(cubes[i], Vector3.one);
                cubes[i].AddComponent<MeshRenderer>().sharedMaterial = Make.Mat("cube");
                cams[i] = At(Make.Obj("Camera" + (i + 2), demo), 300 + i * 10, 1, -6).AddComponent<Camera>();
            }
            // Only the second camera gets CamRotation, centred on the second cube.
            cams[1].gameObject.AddComponent<CamRotation>().center = cubes[1].transform;
            At(Make.Obj("Ball", demo), 305, 0.5f, 3).AddComponent<Ball>();
            GameObject panel = Make.Ui("TouchDemoUI", canvas);
            // MultiCameraUI gets the two demo cameras as cam2 and cam3, matching their names, and
            // UiManage gets the first camera's GameObject.
            MultiCameraUI multi = panel.AddComponent<MultiCameraUI>();
            multi.cam2 = cams[0];
            multi.cam3 = cams[1];
            panel.AddComponent<MultiLayerUI>();
            panel.AddComponent<UiManage>().cam = cams[0].gameObject;
        }
    }
}
