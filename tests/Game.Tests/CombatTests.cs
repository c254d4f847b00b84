/*
 * Drives combat in GamePlayScene. Each test starts a level with Play, then mixes Run commands
 * (tap, key, move, set, wait) with direct calls on scene components. It asserts on health,
 * health-bar fills, shot and ammo counts, and which named objects exist. Timing matters
 * throughout: most hits are checked after one 0.04 s wait, while longer waits let cooldowns,
 * effects and despawns run out. The helpers count objects by name, list living gangsters, read a
 * health bar, and pin a gangster in place so that a position set by a test holds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Game.Tests
{
    // Combat in GamePlayScene: guns and bullets, gangsters, vehicle enemies, mines, grenades, melee, the player vehicle.
    public class CombatTests : GameTest
    {
        /// <summary>
        /// Matches the exact name, so a clone has to be asked for with its "(Clone)" suffix.
        /// </summary>
        static int Count(string name)
        {
            return Engine.SceneObjects.Count(go => go.name == name);
        }

        /// <summary>
        /// Read again on each use, so a removed gangster drops out of it, while an array read
        /// earlier keeps its old entries.
        /// </summary>
        static Gangster[] Gangsters
        {
            get { return Object.FindObjectsOfType<Gangster>(); }
        }

        /// <summary>
        /// Finds the EnemyLocator on the component's object or a parent and returns its health-bar
        /// fill, which Image clamps to 0..1; used for gangsters, enemy cars and the fighter alike.
        /// </summary>
        static float Bar(Component c)
        {
            return c.GetComponentInParent<EnemyLocator>().healthBar.fillAmount;
        }

        // Puts a gangster where the test needs it and keeps it there.
        static Gangster Hold(Gangster g, Vector3 at)
        {
            // With the navigation agent off, nothing walks the gangster away from the position set
            // next.
            g.Agent.enabled = false;
            g.transform.position = at;
            return g;
        }

        [Fact]
        public void TriggerFiresAtOnceThenAtItsIntervalUntilEmpty()
        {
            Play(1, 1);
            GunCS gun = Fighter.gun;
            Run("tap GunCS.SelectWeapon 1");
            // Weapon 1 starts with 12 rounds.
            Assert.Equal(12, gun.bulletCount);
            // The first shot comes with the press itself: one bullet exists and 11 rounds remain
            // before any wait.
            Run("tap GunCS.SetTriggerState true");
            Assert.Equal(1, Count("PBullet"));
            Assert.Equal(11, gun.bulletCount);
            // Three more shots land within 0.92 s (11 to 8) and a fourth does not. With shots at
            // i, 2i and 3i but not 4i inside 0.92 s, the interval i is above 0.23 s and at most
            // about 0.31 s.
            Run("wait 0.92");
            Assert.Equal(8, gun.bulletCount);
            // Once released, the trigger fires nothing more over a full second.
            Run("tap GunCS.SetTriggerState false");
            Run("wait 1");
            Assert.Equal(8, gun.bulletCount);
            // Holding F for 0.32 s fires one shot, 8 to 7.
            Run("key F down");
            Run("wait 0.32");
            Run("key F up");
            Assert.Equal(7, gun.bulletCount);

            // The wait lets the interval pass, so the next shot fails for lack of rounds rather
            // than timing; the empty attempt leaves the count at 0 and plays the clip named empty.
            Run("set GunCS.bulletCount 0");
            Run("wait 0.3");
            Run("tap GunCS.FireBullet");
            Assert.Equal(0, gun.bulletCount);
            Assert.Equal("empty", Fighter.GetComponent<AudioSource>().played.Last().name);
            // Reload fills the clip to bulletCapacity, 40, and a second reload on a full clip
            // still gives 40.
            Run("tap GunCS.Reload");
            Assert.Equal(40, gun.bulletCount);
            Run("tap GunCS.Reload");
            Assert.Equal(40, gun.bulletCount);
            Assert.Equal(40, gun.bulletCapacity);
            Assert.Equal("reload", Fighter.GetComponent<AudioSource>().played.Last().name);

            // One bomb takes the stock down to 9 and leaves the gun with nonzero velocity.
            Run("tap GunCS.FireBomb");
            Assert.Equal(9, gun.BombCapacity);
            Rigidbody bomb = Find("Bomb(Clone)").GetComponent<Rigidbody>();
            Assert.True(bomb.velocity.magnitude > 0);
            // With no bombs left, a FireBomb a second later spawns nothing, and the first bomb is
            // still in the scene, so the count stays 1.
            Run("set GunCS.BombCapacity 0");
            Run("wait 1");
            Run("tap GunCS.FireBomb");
            Assert.Equal(1, Count("Bomb(Clone)"));
        }

        [Fact]
        public void BulletsHurtTheOtherSidePassDetectionAndExpire()
        {
            Play(1, 1);
            // The gangster stands 10 units along the fighter's facing, in the line of fire; both
            // bullet prefabs come from weapon 1 of each side's gun.
            Gangster g = Hold(Gangsters[0], Fighter.transform.position + Fighter.transform.forward * 10);
            BulletCS pBullet = Fighter.gun.Weapons[1]._BulletPrefab, eBullet = g.Gun.Weapons[1]._BulletPrefab;

            Run("tap GunCS.SelectWeapon 1");
            Run("tap GunCS.FireBullet");
            Run("wait 0.3");
            // 0.3 s after firing, the bullet is still in flight; by 0.8 s it has struck.
            Assert.Equal(1, Count("PBullet"));
            Run("wait 0.5");
            // One hit costs 10 of 100, so health reads 90 and the bar 90/100 = 0.9; the impact
            // effect is gone within the next second.
            Assert.Equal(90, g.totalHealth);
            Assert.Equal(0.9f, Bar(g), 3);
            Assert.Equal(1, Count("BulletEffect"));
            Run("wait 1");
            Assert.Equal(0, Count("BulletEffect"));

            // An enemy bullet spawned inside the gangster leaves it at 90, while one spawned
            // inside the fighter drops the fighter's bar to 0.98: bullets hurt only the other
            // side.
            Object.Instantiate(eBullet, g.transform.position + new Vector3(0, 1.4f, 0), Quaternion.identity);
            Object.Instantiate(eBullet, Fighter.transform.position + new Vector3(0, 1, 0), Quaternion.identity);
            Run("wait 0.04");
            Assert.Equal(90, g.totalHealth);
            Assert.Equal(0.98f, Bar(Fighter), 3);

            // A player bullet placed clear of everyone is still alive after a frame and gone
            // within 5 s.
            Object.Instantiate(pBullet, new Vector3(-15, 3, 45), Quaternion.identity);
            Run("wait 0.04");
            Assert.Equal(1, Count("PlayerBullet(Clone)"));
            Run("wait 5");
            Assert.Equal(0, Count("PlayerBullet(Clone)"));
        }

        [Fact]
        public void GangsterWeaponTypesSetGunAndMode()
        {
            Play(1, 1);
            Gangster g = Gangsters[0];
            // Each weapon type name picks the gun's current weapon and sets combat mode; Rifle
            // also sets the animator's ShootType to 2, and Normal puts the gangster back on Bare
            // and out of combat mode.
            g.setBehaviour("Pistol");
            Assert.Equal("Pistol", g.Gun.CurrentWeapon.name);
            Assert.True(g.CombatMode && g.Anim.GetBool("CombatMode"));
            g.setBehaviour("Rifle");
            Assert.Equal(2f, g.Anim.GetFloat("ShootType"));
            g.setBehaviour("Normal");
            Assert.Equal("Bare", g.Gun.CurrentWeapon.name);
            Assert.False(g.CombatMode);
        }

        [Fact]
        public void GangstersWanderThenAlertChaseAndDie()
        {
            Play(1, 1);
            Gangster[] all = Gangsters;
            Vector3 start = all[0].transform.position;
            // Stopped where it spawned, a gangster waits its whole stay before it wanders.
            Run("wait 5.5");
            Assert.Equal(start, all[0].transform.position);

            // 30 damage fires the Hit trigger and leaves the bar at 0.7.
            all[2].Damage(30);
            Assert.True(all[2].Anim.GetTrigger("Hit"));
            Assert.Equal(0.7f, Bar(all[2]), 3);
            Run("wait 1.5");
            // 30 plus 80 passes 100, so the gangster dies: one money gift appears and the target
            // counter reads 1/3.
            all[2].Damage(80);
            Assert.Single(Engine.SceneObjects, go => go.name.StartsWith("MoneyGift +"));
            Assert.Equal("1/3", Label("TargetStatus"));
            // The dead one's wander stops with it.
            Vector3 fell = all[2].Agent.destination;
            // By now, 8.9 s in, the first gangster has left its spawn point.
            Run("wait 1.9");
            Assert.Equal(fell, all[2].Agent.destination);
            Assert.NotEqual(start, all[0].transform.position);
            // The body goes about 2 s after death, leaving two gangsters; all still holds the old
            // array, so all[0] and all[1] are the living ones.
            Run("wait 0.2");
            Assert.Equal(2, Gangsters.Length);

            // The second gangster is pinned 3 units from the first, and the fighter is put 1 unit
            // from the first. One frame later both are alerted, the player is still on foot as
            // Fighter, and the second has drawn a bat.
            Hold(all[1], all[0].transform.position + new Vector3(3, 0, 0));
            Run("move \"Fighter Player\" " + (all[0].transform.position.x) + ",0," + (all[0].transform.position.z - 1));
            Run("wait 0.1");
            Assert.True(all[0].Alerted);
            Assert.True(all[1].Alerted);
            Assert.Equal(PlayerInputCtrl.CTRL.Fighter, PlayerInput.PlayerType);
            Assert.True(all[1].CombatMode);
            Assert.Equal("Bat", all[1].Gun.CurrentWeapon.name);
        }

        [Fact]
        public void VehicleEnemiesTakeTheirTypesFireAndBlowUp()
        {
            // Play(1, 3) brings an EnemyVehicle wave of type EnemyWithCar whose destroyer pays 100
            // cash.
            Play(1, 3);
            EnemyController wave = Find("EnemyVehicle(Clone)").GetComponent<EnemyController>();
            Assert.Equal(EnemyController.EnemyType.EnemyWithCar, wave.selectedType);
            Assert.Equal(100, wave.destroyer.CashPrice);

            // The enemies keep looking for a player vehicle that is not there yet.
            EnemyController[] cars = Object.FindObjectsOfType<EnemyController>().Where(e => e.name == "Danger Enemy").ToArray();
            // The player vehicle is hidden for 1.5 s, then shown again; 1.1 s later every Danger
            // Enemy has its Player set, so the search goes on past the first misses.
            Run("tap \"Player Vehicle.SetActive\" false");
            Run("wait 1.5");
            Run("tap \"Player Vehicle.SetActive\" true");
            Run("wait 1.1");
            Assert.All(cars, c => Assert.NotNull(c.Player));
            // The two cars differ. The first shows no panel. The second shows its panel with the
            // rifle but not the rocket, and wears the second of its vehicle textures.
            EnemyController gunner = cars[1];
            Assert.False(cars[0].enemyPanel.activeSelf);
            Assert.True(gunner.enemyPanel.activeSelf && gunner.rifle.activeSelf && !gunner.rocket.activeSelf);
            Assert.Equal(gunner.vehicleTextures[1], gunner.enemyCollider.GetComponent<MeshRenderer>().material.mainTexture);

            // With its driving AI off, the gunner stays put, and a player vehicle 30 units ahead
            // along z draws at least one launcher shot within 3 s.
            gunner.GetComponent<RCCAICarController>().enabled = false;
            Object.FindObjectOfType<PlayerController>().transform.position = gunner.transform.position + new Vector3(0, 0, 30);
            Run("wait 3");
            Assert.True(gunner.weaponLauncher[0].shotCount > 0);

            // 40 damage of 100 leaves the bar at 0.6; the further 60 reaches zero.
            gunner.TakeDamage(40);
            Assert.Equal(0.6f, Bar(gunner), 3);
            // A gangster pinned 25 units away ends up alerted by the car's destruction.
            Gangster g = Hold(Gangsters[0], gunner.transform.position + new Vector3(0, 0, 25));
            // The hood is read before the kill, since the gunner is destroyed with it.
            GameObject hood = gunner.destroyer.Obj[0];
            gunner.TakeDamage(60);
            Run("wait 0.04");
            // A destroyed object compares equal to null, as with Unity's objects. One frame after
            // death, a root-level Explosion has its Detonator enabled, the hood is loose with a
            // Rigidbody of its own, and the dropped money carries the destroyer's 100.
            Assert.True(gunner == null);
            GameObject explosion = Engine.SceneObjects.First(go => go.name == "Explosion" && go.transform.parent == null);
            Assert.True(explosion.GetComponent<Detonator>().enabled);
            Assert.NotNull(hood.GetComponent<Rigidbody>());
            Assert.Null(hood.transform.parent);
            Assert.Equal(100, Find("MoneyGift(Clone)").transform.Find("MoneyStack").GetComponent<MoneyPack>().SpecificCarCash);
            Assert.True(g.Alerted);
            Assert.Equal("1/4", Label("TargetStatus"));

            // A wave of two: each gets the wave's type; a type's cash drops.
            Clean();
            // After Clean, Play(1, 6) brings two EnemyVehicle clones, both of the wave's
            // EnemyWithCar type.
            Play(1, 6);
            EnemyController[] waves = Object.FindObjectsOfType<EnemyController>().Where(e => e.name == "EnemyVehicle(Clone)").ToArray();
            Assert.Equal(2, waves.Length);
            Assert.All(waves, w => Assert.Equal(EnemyController.EnemyType.EnemyWithCar, w.selectedType));
            // Switching one car to behaviour C before killing it with 100 damage makes its money
            // pack carry 300 instead of 100.
            waves[0].SetBehavior("C");
            waves[0].TakeDamage(100);
            Run("wait 0.04");
            Assert.Equal(300, Find("MoneyGift(Clone)").transform.Find("MoneyStack").GetComponent<MoneyPack>().SpecificCarCash);
        }

        [Fact]
        public void EnemiesThrowGrenadesAndMinesAtThePlayer()
        {
            Play(1, 5);
            // The first enemy of type EnemyWithGrenade is stopped, and the player vehicle is
            // placed 30 units ahead of it along z.
            EnemyController thrower = Object.FindObjectsOfType<EnemyController>().First(e => e.selectedType == EnemyController.EnemyType.EnemyWithGrenade);
            thrower.GetComponent<RCCAICarController>().enabled = false;
            PlayerController car = Object.FindObjectOfType<PlayerController>();
            car.transform.position = thrower.transform.position + new Vector3(0, 0, 30);
            GameObject grenade = null;
            // Polls in 0.02 s steps, at most 400 of them (8 s), and stops at the first grenade
            // clone; if none appears, grenade stays null and the assertion below throws.
            for (int i = 0; i < 400 && grenade == null; i++)
            {
                Run("wait 0.02");
                grenade = Engine.SceneObjects.FirstOrDefault(go => go.name == "Grenade(Clone)");
            }
            // Positive z velocity means the grenade was thrown toward the car.
            Assert.True(grenade.GetComponent<Rigidbody>().velocity.z > 0);
        }

        [Fact]
        public void MinesAndGrenadesHurtThePlayerButGrenadesSpareEnemies()
        {
            Play(1, 3);
            PlayerController car = Object.FindObjectOfType<PlayerController>();
            EnemyController enemy = Object.FindObjectOfType<EnemyController>();
            // A mine spawned on the player vehicle goes off within a frame. The car loses 10 of
            // 100, its controller is disabled, the mine is gone and the detonator's line is
            // printed.
            car.transform.position = new Vector3(-20, 0, 20);
            GameObject mine = (GameObject)Object.Instantiate(enemy.minePrefab, new Vector3(-20, 0.5f, 20), Quaternion.identity);
            Run("wait 0.04");
            Assert.Equal(90, car.currentHealth);
            Assert.False(car.rccCarController.enabled);
            Assert.True(mine == null);
            Assert.Contains("Detonator explodes", Output.ToString());

            // A mine with nobody near removes itself once its destroyTime, set to 1 s here, runs
            // out.
            GameObject idle = (GameObject)Object.Instantiate(enemy.minePrefab, new Vector3(-40, 0.5f, 40), Quaternion.identity);
            idle.GetComponent<Mine>().destroyTime = 1;
            Run("wait 1.1");
            Assert.True(idle == null);

            // A grenade on the car takes another 10, 90 to 80.
            Object.Instantiate(enemy.grenadePrefab, new Vector3(-20, 1, 20), Quaternion.identity);
            Run("wait 0.04");
            Assert.Equal(80, car.currentHealth);

            // Beside an enemy the grenade still blows up, and the enemy is spared.
            Gangster near = Hold(Gangsters[0], new Vector3(60, 10, -60));
            GameObject spared = (GameObject)Object.Instantiate(enemy.grenadePrefab, new Vector3(60, 11, -60), Quaternion.identity);
            Run("wait 0.04");
            Assert.True(spared == null);
            Assert.Equal(100, near.totalHealth);
        }

        [Fact]
        public void MeleeHitsFollowTheirTags()
        {
            Play(1, 1);
            // The gangster is pinned at (10, 0, 10) and the fighter's right-punch hitbox is armed.
            // The fighter then moves to (9.6, 0, 9.6), about 0.57 units off, so contact comes in
            // the next frame.
            Gangster g = Hold(Gangsters[0], new Vector3(10, 0, 10));
            Run("tap PlayerCtrl.PunchRightEventActive");
            Run("move \"Fighter Player\" 9.6,0,9.6");
            Run("wait 0.04");
            // That one punch takes health to 0, counts the target (1/3) and leaves exactly one hit
            // effect.
            Assert.Equal(0, g.totalHealth);
            Assert.Equal("1/3", Label("TargetStatus"));
            Assert.Single(Engine.SceneObjects, go => go.name == "HitEffect(Clone)");

            // With the fighter's hitbox off, the fighter is moved away and a second gangster is
            // pinned onto the same spot.
            Run("tap PlayerCtrl.PunchRightEventDisable");
            Run("move \"Fighter Player\" -20,0,-20");
            Gangster other = Hold(Gangsters[1], new Vector3(-20, 0, -20));
            Run("wait 0.04");
            // The gangster's right punch and right kick leave the fighter's bar full, while its
            // left punch alone takes it to 0.95.
            other.PunchRightEventActive();
            other.KickRightEventActive();
            Run("wait 0.04");
            Assert.Equal(1f, Bar(Fighter));
            other.PunchRightEventDisable();
            other.KickRightEventDisable();
            Run("wait 0.04");
            other.PunchLeftEventActive();
            Run("wait 0.04");
            Assert.Equal(0.95f, Bar(Fighter), 3);
            other.PunchLeftEventDisable();

            // A hitbox whose root has no AudioSource still hits, and its effect goes after 2 s.
            DamageEffectManager hand = Find("RightHand").GetComponent<DamageEffectManager>();
            // A new Fist object gets the RightHand hitbox's effect and sounds, a 0.15 sphere
            // collider and a kinematic Rigidbody, so it collides while being moved by hand.
            DamageEffectManager fist = Add<DamageEffectManager>("Fist");
            fist.Effect = hand.Effect;
            fist.HitSounds = hand.HitSounds;
            fist.gameObject.AddComponent<SphereCollider>().radius = 0.15f;
            fist.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            Gangster third = Hold(Gangsters[2], new Vector3(30, 0, 30));
            Run("wait 2.1");
            // Placed 1 unit up inside the third gangster, the fist kills in one frame, and 2.1 s
            // later no hit effect remains.
            fist.transform.position = third.transform.position + new Vector3(0, 1, 0);
            Run("wait 0.04");
            Assert.Equal(0, third.totalHealth);
            Run("wait 2.1");
            Assert.Equal(0, Count("HitEffect(Clone)"));
        }

        [Fact]
        public void PlayerVehicleTakesDamageOnlyWhileAttachedAndDiesAtZero()
        {
            Play(1, 3);
            PlayerController car = Object.FindObjectOfType<PlayerController>();
            Assert.Equal(1f, Find("CarHealth").GetComponent<Image>().fillAmount);
            // While detached, damage is ignored and health stays 100; once attached, 30 damage
            // takes the car's health image from 1 to 0.7.
            car.Detach();
            car.TakeDamage(30);
            Assert.Equal(100, car.currentHealth);
            car.Attach();
            car.TakeDamage(30);
            Assert.Equal(0.7f, Find("CarHealth").GetComponent<Image>().fillAmount, 3);
            // The last 70 reaches zero; within 3 s the car is destroyed and a GameOverUI exists.
            car.TakeDamage(70);
            Run("wait 3");
            Assert.True(car == null);
            Assert.NotNull(Object.FindObjectOfType<GameOverUI>());
        }

        [Fact]
        public void PlayerVehicleResetsFiresAndSwitchesControls()
        {
            StartGame();
            // The options' right arrow, pressed before play, leaves tilt steering on and the
            // steering wheel off in the level.
            Run("tap MainMenuUiController.settingPressed");
            Run("wait 1");
            Run("tap OptionsUIController.RightArrowClick");
            Play(1, 3);
            Run("wait 2");
            PlayerController car = Object.FindObjectOfType<PlayerController>();
            Assert.True(car.rccCarController.useAccelerometerForSteer && !car.rccCarController.steeringWheelControl);
            // The frame at z 75 comes before the refresh, which puts the car at ResetPlayerPos2's
            // local position rather than where it stood; the car camera's motion blur is on.
            Run("move \"Player Vehicle\" 0,0,75");
            Run("wait 0.04");
            Run("move \"Player Vehicle\" 50,0,50");
            Run("tap UIManager.RefreshBtn");
            Assert.Equal(Find("ResetPlayerPos2").transform.localPosition, car.transform.localPosition);
            Assert.True(Find("CarCamera").GetComponent<MotionBlur>().enabled);

            // Holding the fire button for 0.5 s gives two shots from the first launcher.
            Run("tap UIManager.FireBtn true");
            Run("wait 0.5");
            Run("tap UIManager.FireBtn false");
            Assert.Equal(2, car.weaponLauncher[0].shotCount);
            // One G press fires the second launcher once, leaving 2 missiles.
            Run("key G down");
            Run("wait 0.02");
            Run("key G up");
            Assert.Equal(1, car.weaponLauncher[1].shotCount);
            Assert.Equal(2, Constants.GetTotalMissile());
            // Three taps fire only two more (3 shots in all), because the stock stops at 0, which
            // the label shows.
            for (int i = 0; i < 3; i++)
                Run("tap UIManager.MissileBtn");
            Assert.Equal(3, car.weaponLauncher[1].shotCount);
            Assert.Equal(0, Constants.GetTotalMissile());
            Assert.Equal("0", Label("MissileCount"));

            // Switching cycles from tilt to steering wheel to neither, and the last stores 0 under
            // WhichCarControlSelect; choosing tilt in the settings stores 1.
            Run("tap UIManager.ControlSwitchingBtnClicked");
            Assert.True(car.rccCarController.steeringWheelControl && !car.rccCarController.useAccelerometerForSteer);
            Run("tap UIManager.ControlSwitchingBtnClicked");
            Assert.False(car.rccCarController.useAccelerometerForSteer || car.rccCarController.steeringWheelControl);
            Assert.Equal(0, PlayerPrefs.GetInt("WhichCarControlSelect"));
            Run("tap CarControlSettings.TiltControl");
            Assert.True(car.rccCarController.useAccelerometerForSteer);
            Assert.Equal(1, PlayerPrefs.GetInt("WhichCarControlSelect"));

            // With the end point active, reaching z 150 completes the game.
            Run("tap LevelProperties.setActiveEndPoint true");
            Run("move \"Player Vehicle\" 0,0,150");
            Run("wait 0.04");
            Assert.True(Singleton<GameController>.Instance.isGameCompleted);
        }
    }
}
