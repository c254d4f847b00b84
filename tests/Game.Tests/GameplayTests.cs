/*
 * Checks gameplay mechanics in GamePlayScene, mostly through GameTest.Play followed by host
 * commands and direct field changes. Assertions read animator parameters, PlayerInputCtrl and
 * PlayerCtrl statics, LevelProperties, label text and scene objects. Several tests set one input,
 * wait a fixed span, and check the result before changing the next input, so each step builds on
 * the state the previous one left.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Game.Tests
{
    // GamePlayScene: level start and timer, fighter control, fighter/vehicle switch, rope swing, Verlet rope, loading.
    public class GameplayTests : GameTest
    {
        [Fact]
        public void LevelStartsAsConfiguredAndItsTimerRunsOut()
        {
            // Keeps the tutorial open. Level 3 of mission 1 is active alone, step 9 shows, and
            // time is frozen after 1 s.
            Play(1, 3, false);
            Assert.True(Find("Mission1Level3").activeSelf);
            Assert.False(Find("Mission1Level1").activeSelf);
            Assert.False(Find("Mission2").activeSelf);
            Assert.True(Find("TutorialStep9").activeSelf);
            Run("wait 1");
            Assert.Equal(0f, Time.timeScale);
            Run("tap UIManager.continueTutorial");

            // This level starts in vehicle mode with no fighter. The two danger enemies are a car
            // and a gunman, and the car starts at its path's first waypoint z.
            Assert.Equal(PlayerInputCtrl.CTRL.Vehicle, PlayerInput.PlayerType);
            Assert.Null(Fighter);
            Assert.Equal("Player Vehicle", Object.FindObjectOfType<PlayerController>().name);
            LevelProperties level = Object.FindObjectOfType<LevelProperties>();
            EnemyController[] cars = Object.FindObjectsOfType<EnemyController>().Where(e => e.name == "Danger Enemy").ToArray();
            Assert.Equal(new[] { EnemyController.EnemyType.EnemyWithCar, EnemyController.EnemyType.EnemyWithGun }, cars.Select(c => c.selectedType));
            Assert.Equal(level.VehicleEnemies[0].path.waypoints[0].position.z, cars[0].transform.position.z, 0);
            Assert.Equal(2, Object.FindObjectsOfType<Gangster>().Length);
            Assert.Equal("0/4", Label("TargetStatus"));

            // After 2 s the timer reads 00h 04m 27s and the bar's fill sits between 0.98 and
            // 0.995.
            string before = Label("Timer");
            Run("wait 2");
            Assert.Equal("00h 04m 27s", Label("Timer"));
            Assert.NotEqual(before, Label("Timer"));
            Assert.InRange(Find("TimerBar").GetComponent<Image>().fillAmount, 0.98f, 0.995f);

            // Setting the counter to 0.1 shows zero after 0.2 s, and game over follows within 3 s.
            Run("set UIManager.timerCounter 0.1");
            Run("wait 0.2");
            Assert.Equal("00h 00m 00s", Label("Timer"));
            Run("wait 3");
            Assert.NotNull(Object.FindObjectOfType<GameOverUI>());

            // The crowded level spawns each crowd entry's count, past an empty entry; with fighter spawning off, none come.
            Clean();
            // Level 6 spawns three Normal Human objects. With IsSpawnFighterEnemies off,
            // spawnFightersNow adds no gangsters even with a count of 2.
            Play(1, 6);
            Run("wait 0.1");
            Assert.Equal(3, Engine.SceneObjects.Count(go => go.name == "Normal Human"));
            level = Object.FindObjectOfType<LevelProperties>();
            Assert.All(level.dangerEnemyFighter, e => Assert.Equal(0, e.Count));
            int gangsters = Object.FindObjectsOfType<Gangster>().Length;
            level.IsSpawnFighterEnemies = false;
            level.FighterEnemies[1].Count = 2;
            Run("tap LevelProperties.spawnFightersNow");
            Run("wait 0.1");
            Assert.Equal(gangsters, Object.FindObjectsOfType<Gangster>().Length);
        }

        [Fact]
        public void JoystickWalksRunsAndBacksUnlessAPunchIsHeld()
        {
            Play(1, 1);
            Animator anim = Fighter.myAnim;
            // Axis 0.5 gives Melee with type 1, 0.9 gives type 2, -0.5 gives -1 after 0.8 s, and 0
            // turns Melee off.
            Run("set ETCJoystick.axisY.axisValue 0.5");
            Run("wait 0.3");
            Assert.True(anim.GetBool("Melee"));
            Assert.Equal(1f, anim.GetFloat("MeleeType"));
            Run("set ETCJoystick.axisY.axisValue 0.9");
            Run("wait 0.3");
            Assert.Equal(2f, anim.GetFloat("MeleeType"));
            Run("set ETCJoystick.axisY.axisValue -0.5");
            Run("wait 0.8");
            Assert.Equal(-1f, anim.GetFloat("MeleeType"));
            Run("set ETCJoystick.axisY.axisValue 0");
            Run("wait 0.3");
            Assert.False(anim.GetBool("Melee"));

            // Climbing with the stick left centred holds on.
            float height = Fighter.transform.position.y;
            // With the stick centred, climbing leaves the fighter's height unchanged.
            Run("set PlayerInputCtrl.isClimbing true");
            Run("wait 0.3");
            Assert.Equal(height, Fighter.transform.position.y);
            Run("set PlayerInputCtrl.isClimbing false");

            // Holding punch disables axisY, so 0.5 no longer starts Melee. Releasing it brings
            // Melee back.
            Run("tap PlayerInputCtrl.punch true");
            Assert.True(anim.GetBool("Punch"));
            Assert.False(PlayerInput.JoyStick.axisY.enable);
            Run("set ETCJoystick.axisY.axisValue 0.5");
            Run("wait 0.3");
            Assert.False(anim.GetBool("Melee"));
            Run("tap PlayerInputCtrl.punch false");
            Run("wait 0.3");
            Assert.True(anim.GetBool("Melee"));

            // The axis is still 0.5 from the step above, which gives the forward push the evade
            // needs.
            Run("tap PlayerInputCtrl.evading");
            Assert.True(anim.GetTrigger("Evading"));
            Run("tap PlayerInputCtrl.JumpUp");
            Assert.True(anim.GetTrigger("Jump"));
            Assert.True(Fighter.isJump);
        }

        [Fact]
        public void EvadeNeedsAForwardPush()
        {
            Play(1, 1);
            // With no stick input, the evade trigger is not set.
            Run("tap PlayerInputCtrl.evading");
            Assert.False(Fighter.myAnim.GetTrigger("Evading"));
        }

        [Fact]
        public void WeaponsSwitchAndModeNeedsTheBatPickedUp()
        {
            Play(1, 1);
            // Mode change is refused before the bat is picked up.
            Run("tap PlayerInputCtrl.ChangePlayerMode");
            Assert.False(Fighter.CombatMode);

            // Without GetGunWeapon the index cycles 0, 1, 0. With it set, two presses reach 2, and
            // the animator's ShootType follows.
            Run("tap PlayerInputCtrl.switchMyWeapon");
            Assert.Equal(1, PlayerInput.ShootTypeIndex);
            Run("tap PlayerInputCtrl.switchMyWeapon");
            Assert.Equal(0, PlayerInput.ShootTypeIndex);
            PlayerPrefs.SetInt("GetGunWeapon", 1);
            Run("tap PlayerInputCtrl.switchMyWeapon");
            Run("tap PlayerInputCtrl.switchMyWeapon");
            Assert.Equal(2, PlayerInput.ShootTypeIndex);
            Assert.Equal(2f, Fighter.myAnim.GetFloat("ShootType"));

            // Standing at 2.5,0,3 picks up the bat: the pref is set and combat mode is on. The bat
            // object is hidden after 1.1 s, and the next toggle goes to melee.
            Run("move \"Fighter Player\" 2.5,0,3");
            Run("wait 0.1");
            Assert.Equal(1, PlayerPrefs.GetInt("GetBatWeapon"));
            Assert.True(Fighter.CombatMode);
            Assert.True(Find("CombatMode").activeSelf);
            Run("wait 1.1");
            Assert.False(Find("BatWeapon").activeSelf);
            Run("tap PlayerInputCtrl.ChangePlayerMode");
            Assert.False(Fighter.CombatMode);
            Assert.True(Find("MeleeMode").activeSelf);
        }

        [Fact]
        public void CarPickerSwitchesBetweenFighterAndVehicle()
        {
            Play(1, 2);
            GameObject button = Find("CarPickBtn");
            // The button shows near 6,0,2 and hides again at -4,0,2.
            Run("move \"Fighter Player\" 6,0,2");
            Run("wait 0.1");
            Assert.True(button.activeSelf);
            Run("move \"Fighter Player\" -4,0,2");
            Run("wait 0.1");
            Assert.False(button.activeSelf);

            // A second press while the vehicle connects is ignored.
            Run("move \"Fighter Player\" 6,0,2");
            Run("wait 0.1");
            // Two taps in a row still give one switch. The wait overlay is fully opaque while
            // connecting.
            Run("tap PlayerInputCtrl.ChangePlayerCTRL");
            Run("tap PlayerInputCtrl.ChangePlayerCTRL");
            Run("wait 0.02");
            Assert.Equal(1f, PlayerInput.CGPleasewait.alpha);
            Run("wait 0.1");
            Assert.Null(Fighter);
            Assert.Equal(PlayerInputCtrl.CTRL.Vehicle, PlayerInput.PlayerType);
            Assert.True(Find("VehicleUI").activeSelf);
            Assert.True(Object.FindObjectOfType<PlayerController>().rccCarController.canControl);
            Assert.True(Object.FindObjectOfType<RCCCarCamera>().attached);
            // After 3.5 s every gangster targets "Vehicle".
            Run("wait 3.5");
            Assert.All(Object.FindObjectsOfType<Gangster>(), g => Assert.Equal("Vehicle", g.targetName));

            // Leaving the vehicle puts the fighter at the spawn point's getPosition.
            Run("tap PlayerInputCtrl.ChangePlayerCTRL");
            Run("wait 0.1");
            Assert.Equal(PlayerInputCtrl.CTRL.Fighter, PlayerInput.PlayerType);
            Assert.Equal(Object.FindObjectOfType<PlayerVehicleSpawnPoint>().getPosition(), Fighter.transform.position);
            Assert.True(Find("FighterUI").activeSelf);
        }

        [Fact]
        public void RopeFiresAtABuildingAndFliesTheFighter()
        {
            Play(1, 1);
            // With CombatMode set, the rope is refused. The flag is cleared before the real shot.
            Fighter.myAnim.SetBool("CombatMode", true);
            Run("tap PlayerInputCtrl.CreateRope true");
            Assert.False(PlayerInputCtrl.isRope);
            Fighter.myAnim.SetBool("CombatMode", false);

            // A shot plays the rope clip and enables the line. It creates two hit-point objects,
            // aims 1.5 below the hit point, turns on motion blur, and starts flying.
            Run("tap PlayerInputCtrl.CreateRope true");
            Assert.Contains(Find("PlayerInputCtrl").GetComponent<AudioSource>().played, c => c.name == "rope");
            Run("wait 0.02");
            RopeRay ray = Object.FindObjectOfType<RopeRay>();
            Assert.True(ray.line.enabled);
            Assert.Equal(2, Engine.SceneObjects.Count(go => go.name == "Rope Hit Point" || go.name == "RopeHitPoint(Clone)"));
            Vector3 hit = Find("Rope Hit Point").transform.position;
            Assert.Equal(hit.y - 1.5f, PlayerCtrl.targetPosition.y, 3);
            Assert.True(ray.GetComponent<MotionBlur>().enabled);
            Assert.Equal(State.Flying, Object.FindObjectOfType<FlyingManager>().state);
            Vector3 start = Fighter.transform.position;
            Run("wait 1");
            Assert.NotEqual(start, Fighter.transform.position);

            // After 4 more seconds the fighter is within 0.1 of the target, flight ends, every
            // rope flag is off, and the fighter UI is back.
            Run("wait 4");
            Assert.InRange(Vector3.Distance(PlayerCtrl.targetPosition, Fighter.transform.position), 0f, 0.1f);
            Assert.Equal(State.Normal, Object.FindObjectOfType<FlyingManager>().state);
            Assert.False(ray.line.enabled || RopeController.isRopeCreated || PlayerInputCtrl.isRope);
            Assert.True(Find("FighterUI").activeSelf);

            // With sound on and the camera turned to -38, a second shot flies again. The played
            // list holds one rope clip.
            PlayerPrefs.SetInt("sound", 1);
            Find("FighterCamera").transform.rotation = Quaternion.Euler(0, -38, 0);
            Run("tap PlayerInputCtrl.CreateRope true");
            Run("wait 0.02");
            Assert.Equal(State.Flying, Object.FindObjectOfType<FlyingManager>().state);
            Assert.Single(Find("PlayerInputCtrl").GetComponent<AudioSource>().played, c => c.name == "rope");
        }

        [Fact]
        public void RopeRequestDropsWhenAimedAtNothing()
        {
            Play(1, 1);
            Run("tap PlayerInputCtrl.CreateRope true");
            // The camera is pitched straight up after the request, so the next frame finds nothing
            // and no rope is made.
            Find("FighterCamera").transform.rotation = Quaternion.Euler(-90, 0, 0);
            Run("wait 0.02");
            Assert.False(PlayerInputCtrl.isRope);
            Assert.False(RopeController.isRopeCreated);
        }

        [Fact]
        public void VerletRopeHangsFromItsAnchor()
        {
            Play(1, 1);
            Run("wait 0.1");
            // Arguments: draw on, 6 points, anchor 40,20,10, object Hook. Hanging straight, five
            // 0.5 segments end at 17.5, below the 17.6 bound. Spacing is compared to one decimal
            // place.
            Run("tap RealisticRopeWithOutSpring.DrawAndDisplayRope true 6 40,20,10 Hook");
            Run("wait 3");
            LineRenderer line = Find("CraneRope").GetComponent<LineRenderer>();
            Assert.Equal(6, line.positionCount);
            Assert.Equal(new Vector3(40, 20, 10), line.GetPosition(0));
            for (int i = 1; i < 6; i++)
                Assert.Equal(0.5f, Vector3.Distance(line.GetPosition(i - 1), line.GetPosition(i)), 1);
            Assert.True(line.GetPosition(5).y < 17.6f);
            // The hook follows point 4, the fifth point, not the last one.
            Assert.Equal(line.GetPosition(4), Find("Hook").transform.position);

            // With the rope switched off, the hook is left where it is put.
            Run("set RealisticRopeWithOutSpring.IsDrawRealisticRope false");
            Run("move Hook 40,12,10");
            Run("wait 0.1");
            Assert.Equal(new Vector3(40, 12, 10), Find("Hook").transform.position);
        }

        [Fact]
        public void LoadingScreenFollowsProgressAndShowsTheAdOnce()
        {
            StartGame();
            Run("load GamePlayScene");
            Run("wait 0.1");
            // Only output written after this offset is checked, so ads from the earlier scene load
            // are not counted.
            int before = Output.ToString().Length;
            Run("tap UIManager.LoadMyScene MainMenuScene");
            Run("wait 0.06");
            // The bar is at half fill 0.06 s in. By 0.16 s the video-ad line appears exactly once,
            // a banner line appears, and the main menu is active.
            Assert.Equal(0.5f, Find("LoadingBar").GetComponent<Image>().fillAmount);
            Run("wait 0.1");
            string[] said = Output.ToString().Substring(before).Split('\n');
            Assert.Single(said, l => l.StartsWith("Ad: Unity video shown"));
            Assert.Contains("Ad: banner shown", said);
            Assert.Equal("MainMenuScene", Engine.ActiveSceneName);
        }
    }
}
