/*
 * Runs one enemy. Its behaviour type picks the weapon setup, attack range and fire interval.
 * Update aims and fires at the player once in range, and TakeDamage lowers health and hands off to
 * Destroyer at zero. SetBehavior takes letters A to E and also sets the cash reward. setBehaviour
 * takes full type names and then runs StartEnemy, which sets up health, weapon and textures and
 * starts looking for the player.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class EnemyController : MonoBehaviour {

	public int startingHealth = 100;
	public Animator enemyAnimator;
	public GameObject Enemy;
	public GameObject Player;
	public WeaponLauncher[] weaponLauncher;


	bool isAlert;
	public int currentHealth;
	bool isDead;
	public GameObject enemyCollider;
	public EnemyType selectedType;
	public GameObject enemyPanel;
	public GameObject rifle;
	public GameObject rocket;
	int weaponLauncherIndex;
	int distanceToAttach;
	int fireRate;
	public GameObject minePrefab;
	public GameObject grenadePrefab;
	public GameObject enemyHandPos;
	bool animationType;
	public Texture[] vehicleTextures;
	public Texture[] enemyTextures;
	public GameObject enemyModel;
	public Destroyer destroyer;
	/// <summary>
	/// Counts in-range frames since the last shot; CanFire compares it with fireRate.
	/// </summary>
	int canFire=0;
	/// <summary>
	/// Weapon index kept by CanFire for the delayed goFire or Shoot call.
	/// </summary>
	int indexx;
	int force;
	public enum EnemyType{

		None,
		EnemyWithCar,
		EnemyWithGun,
		EnemyWithMissile,
		EnemyWithGrenade,
		EnemyWithMine

	}

	/// <summary>
	/// An unknown name leaves selectedType unchanged, but StartEnemy still runs.
	/// </summary>
	public void setBehaviour(string type){
		if (type.Equals("EnemyWithCar"))
			selectedType = EnemyType.EnemyWithCar;
		else if (type.Equals("EnemyWithGun"))
			selectedType = EnemyType.EnemyWithGun;
		else if (type.Equals("EnemyWithMissile"))
			selectedType = EnemyType.EnemyWithMissile;
		else if (type.Equals("EnemyWithGrenade"))
			selectedType = EnemyType.EnemyWithGrenade;
		else if (type.Equals("EnemyWithMine"))
			selectedType = EnemyType.EnemyWithMine;

		StartEnemy ();
	}

	void StartEnemy () {

		InitializeHealth();

		InitIalizeEnemyBehavior();

		InitializeCarsOrEnemyTextures();

		StartCoroutine(findingPlayer());

		destroyer=gameObject.GetComponent<Destroyer>();
		 
	}


	/// <summary>
	/// Waits a second, then looks for a PlayerController about once a second until one exists;
	/// Update does nothing while Player is null.
	/// </summary>
	IEnumerator findingPlayer() {
		yield return new WaitForSeconds(1f);
		while (Player == null) {
			PlayerController playerController = FindObjectOfType<PlayerController>();
			if (playerController)
				Player = playerController.gameObject;
			yield return null;
			yield return new WaitForSeconds(1f);
		}

		StopCoroutine (findingPlayer ());
	}


	void InitializeCarsOrEnemyTextures()
	{
		enemyModel.GetComponent<SkinnedMeshRenderer>().materials[2].mainTexture=enemyTextures[Random.Range(0,enemyTextures.Length)]; 
	}

	/// <summary>
	/// destroyer must already be assigned here, because StartEnemy only fetches it afterwards; an
	/// unmatched value changes neither type nor price.
	/// </summary>
	public void SetBehavior(string val)
	{
		if (val == "A"){
			selectedType = EnemyType.EnemyWithCar;
			destroyer.CashPrice=100;
		}
		else if(val == "B"){ 
			selectedType = EnemyType.EnemyWithGun;
			destroyer.CashPrice=200;
		}
		else if(val == "C"){
			selectedType = EnemyType.EnemyWithMissile;
			destroyer.CashPrice=300;
		}
		else if(val == "D"){
			selectedType = EnemyType.EnemyWithGrenade;
			destroyer.CashPrice=400;
		}
		else if(val == "E"){ 
			selectedType = EnemyType.EnemyWithMine;
			destroyer.CashPrice=500;
		}
	}

	void InitIalizeEnemyBehavior()
	{
		if (selectedType == EnemyType.EnemyWithCar) {
			enemyPanel.SetActive(false);
			// The integer Random.Range(1,5) returns 1 to 4, so vehicleTextures needs at least five
			// entries and index 0 is never picked here.
			enemyCollider.gameObject.GetComponent<MeshRenderer> ().material.mainTexture = vehicleTextures [Random.Range (1, 5)];
		} else if (selectedType == EnemyType.EnemyWithGun) {
			enemyPanel.SetActive(true);
			rifle.SetActive(true);
			rocket.SetActive(false);
			weaponLauncherIndex=0;

			distanceToAttach=80;
			fireRate=50;
			animationType=true;
			enemyCollider.gameObject.GetComponent<MeshRenderer> ().material.mainTexture = vehicleTextures [1];
		}
		else if (selectedType == EnemyType.EnemyWithMissile) {
			enemyPanel.SetActive(true);
			rifle.SetActive(false);
			rocket.SetActive(true);
			weaponLauncherIndex=1;

			distanceToAttach=80;
			fireRate=50;
			animationType=true;
			enemyCollider.gameObject.GetComponent<MeshRenderer> ().material.mainTexture = vehicleTextures[2];
		}
		else if (selectedType == EnemyType.EnemyWithGrenade) {
			enemyPanel.SetActive(true);
			rifle.SetActive(false);
			rocket.SetActive(false);
			// Missile and grenade both use index 1. The missile shoots through weaponLauncher[1],
			// while the grenade goes through Shoot, which reads 1 as the grenade prefab.
			weaponLauncherIndex=1;

			distanceToAttach=50;
			fireRate=200;
			animationType=false;
			enemyCollider.gameObject.GetComponent<MeshRenderer> ().material.mainTexture = vehicleTextures [3];
		}
		else if (selectedType == EnemyType.EnemyWithMine) {
			enemyPanel.SetActive(true);
			rifle.SetActive(false);
			rocket.SetActive(false);
			weaponLauncherIndex=2;

			distanceToAttach=50;
			fireRate=200;
			animationType=false;
			enemyCollider.gameObject.GetComponent<MeshRenderer> ().material.mainTexture = vehicleTextures [4];
		}
	}

	void InitializeHealth()
	{
		currentHealth = startingHealth;
		GetComponent<EnemyLocator>().updateBarValue(1f);
	}
		
	void Update()
	{
		if (Player == null) {
			return;
		}
		if (selectedType == EnemyType.EnemyWithGun || selectedType == EnemyType.EnemyWithMissile) {

			float distance = Vector3.Distance (Player.transform.position, this.transform.position);
			if (distance < distanceToAttach) {


					// Gun and missile enemies switch to the fire animation every in-range frame,
					// while grenade and mine enemies only set FireReady.
					enemyAnimator.SetBool ("FireReady", false);
					enemyAnimator.SetBool ("Fire", true);
					CanFire(weaponLauncherIndex);
					Enemy.transform.LookAt (Player.transform);

				

			}
		} else if (selectedType == EnemyType.EnemyWithGrenade || selectedType == EnemyType.EnemyWithMine) {
			float distance = Vector3.Distance (Player.transform.position, this.transform.position);
			if (distance < distanceToAttach) {
				enemyAnimator.SetBool ("FireReady", true);
			
				CanFire(weaponLauncherIndex);
				Enemy.transform.LookAt (Player.transform);
			}
		}
	}

	void goFire(){
		weaponLauncher[indexx].Shoot();
	}

	public void CanFire(int index){
		// Counts calls: with fireRate 50 the trigger fires on the 51st in-range frame and the
		// count resets. animationType chooses a launcher shot after 0.4 s or a thrown projectile
		// after 1.2 s.
		canFire++;
		indexx = index;
		if (canFire > fireRate) {
			canFire=0;
			enemyAnimator.SetTrigger ("canFire");
			if (animationType) {
				Invoke ("goFire", 0.4f);
			} else {
				Invoke ("Shoot", 1.2f);
			}
			print ("Shoot");

		}
	}

	public void Shoot(){
		// Defaults to the grenade with force 250; index 2 uses the mine with force 100.
		GameObject myBullet = grenadePrefab;
		if (indexx == 1) {
			myBullet = grenadePrefab;
			force = 250;
		} else if (indexx == 2) {
			myBullet = minePrefab;
			force = 100;
		}
		GameObject myBullet1 = Instantiate(myBullet, new Vector3(enemyHandPos.transform.position.x,enemyHandPos.transform.position.y + 2f,enemyHandPos.transform.position.z), Enemy.transform.localRotation) as GameObject;
		// Ignoring the thrower's collider keeps the projectile from hitting its own enemy; both
		// prefabs need a BoxCollider and a Rigidbody.
		Physics.IgnoreCollision (myBullet1.GetComponent<BoxCollider> (), 
			enemyCollider.GetComponent<BoxCollider> ());
		// The direction is not normalised, so force grows with distance: 20 units at force 250
		// gives a force of 5000.
		myBullet1.GetComponent<Rigidbody>().AddForce((Player.transform.position - Enemy.transform.position) * force);
	}


	public void TakeDamage(int amount)
	{
		if (this.isDead == false) {
			currentHealth -= amount;
			// Health is divided by a fixed 100, so a hit of 30 from 100 gives a bar value of 0.7.
			float hp = (float)currentHealth/100;
			GetComponent<EnemyLocator>().updateBarValue(hp);
		}
		// isDead lets this branch run only once even when more hits arrive; enabling Destroyer
		// starts the wreck.
		if (this.currentHealth <= 0 && this.isDead == false) {
			isDead = true;
			gameObject.GetComponent<Destroyer>().enabled=true;
			if(Singleton<GameController>.Instance.soundController!=null){
				Singleton<GameController>.Instance.soundController.VoiceSound();
			}
			GetComponent<EnemyLocator> ().DestroyHealthBar ();
		}
	}
}
