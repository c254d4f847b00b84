/*
 * Drives a player character through public methods that other code calls: they set Animator
 * parameters, switch weapons through the gun, turn limb and bat hit colliders on and off, and
 * start jumps, climbs and rope travel. Update then moves the transform each frame in three cases:
 * rope travel (a lift to upPos, then a glide to the static targetPosition), a short climb toward
 * toClimb, and roof-jump landing found by a downward raycast. Damage lowers health, updates the
 * parent health bar and, at zero, calls PlayerDead, which ends the game and destroys the object
 * two seconds later. Several states are cleared by one-second coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PlayerCtrl : MonoBehaviour
{

	/// <summary>
	/// Static, so one value is shared by every instance and outlives this object; Start resets it
	/// to zero.
	/// </summary>
	public static Vector3 targetPosition;
	public NavMeshAgent navMeshAgent;

	/// <summary>
	/// True for one second after SetClimbedValue, while Update moves the player toward toClimb.
	/// </summary>
	public bool IsClimbed = false;
	/// <summary>
	/// Only the first weapon pickup in this object's life calls PlayerInputCtrl.GetWeapon; later
	/// pickups are only recorded and hidden.
	/// </summary>
	bool IsFirstTime = false;
	private bool isDead = false;
	/// <summary>
	/// Ranges from 100 down to 0; Damage divides it by 100 to get the bar fraction.
	/// </summary>
	private float totalHealth = 100f;
	private EnemyLocator HealthBar;
	private RaycastHit hitInfo;
	Vector3 upPos;
	/// <summary>
	/// False while the lift phase of rope travel is still running; SetPos clears it and Update sets
	/// it once upPos is reached.
	/// </summary>
	bool isUpB4Fly;
	bool isBeforeFly;
	public static Transform targetTransform = null;
	GameObject playerController;
	public GunCS gun;
	public SphereCollider RightHandCollider;
	public SphereCollider LeftHandCollider;
	public SphereCollider RightFootCollider;
	public SphereCollider LeftFootCollider;
	public CapsuleCollider BatCollider;
	public CharacterController characterController;
	public int ShootTypeIndex = 0;
	public int WalkTypeIndex = 0;
	public int RunTypeIndex = 0;
	public Animator myAnim;
	public bool CombatMode;    // Combat Mode
	public bool isJump = false;
	public static bool IsOnRoof;
	public bool IsJumpFromRoof = false;

	float jumpWaitTime = 1f;
	ETCButton etcButton;

	// Use this for initialization
	void Start()
	{
		targetPosition = Vector3.zero;
		targetTransform = null;
		myAnim = GetComponent<Animator>();
		navMeshAgent = GetComponent<NavMeshAgent>();
		HealthBar = GetComponentInParent<EnemyLocator>();
		// Hit colliders start off; the animation-event methods below turn each one on only while
		// its strike plays.
		RightHandCollider.enabled = false;
		LeftHandCollider.enabled = false;
		LeftFootCollider.enabled = false;
		RightFootCollider.enabled = false;
		BatCollider.enabled = false;
		gun.SelectWeapon (5);
	}

	public bool getDeathInfo(){
		return isDead;
	}
	/// <summary>
	/// Example: health 30 and dmg 50 gives -20, clamped to 0, so isDead is set and PlayerDead runs
	/// once. After death, health no longer changes but the bar is still updated.
	/// </summary>
	public void Damage(float dmg){
		if (!isDead) {
			totalHealth -= dmg;
		}
		if (totalHealth <= 0 && !isDead) {
			totalHealth = 0;
			isDead = true;
			PlayerDead();
			if (HealthBar) {
				HealthBar.DestroyHealthBar ();
			}
		} 
		float currentHealthValue = totalHealth / 100f;
		if (HealthBar) {
			HealthBar.updateBarValue (currentHealthValue);
		}

	}

	// Update is called once per frame
	void Update()
	{
		if (RopeController.isRopeCreated)
		{
			// Using 10 * deltaTime / distance as the Lerp fraction moves a fixed 10 units per
			// second: at distance 5 and deltaTime 0.02 the fraction is 0.04, a step of 0.2 units.
			// The early return skips climbing and jump checks during the lift.
			if (Vector3.Distance (transform.position, upPos) > 0.1f && !isUpB4Fly) {
				transform.position = Vector3.Lerp(transform.position, upPos, 10 * Time.deltaTime / Vector3.Distance(transform.position, upPos));	

				print ("UP Jump call...");
				return;
			}
			// Once within 0.1 units of upPos, the lift is marked done so later frames go straight
			// to the glide until SetPos runs again.
			upPos = Vector3.zero;
			isUpB4Fly = true;
			// The glide moves 25 units per second. Beyond 5 units the player faces the target
			// directly, pitch included; closer in it faces a point at its own height so it levels
			// out, and it stops moving within 0.1 units.
			if (Vector3.Distance (transform.position, targetPosition) > 5f) {
				
				transform.position = Vector3.Lerp (transform.position, targetPosition, 25 * Time.deltaTime / Vector3.Distance (transform.position, targetPosition));	
				transform.LookAt (targetPosition);
			} else if (Vector3.Distance (transform.position, targetPosition) > 0.1f) {

				transform.position = Vector3.Lerp (transform.position, targetPosition, 25 * Time.deltaTime / Vector3.Distance (transform.position, targetPosition));	
				Vector3 sPos = targetPosition;
				sPos.y = transform.position.y;
				transform.LookAt (sPos);
			}
		}
				
		// Moves toward toClimb at 2 units per second, for as long as IsClimbed stays true.
		if (IsClimbed && Vector3.Distance (transform.position, toClimb) != 0) {
			transform.position = Vector3.Lerp (transform.position, toClimb, 2 * Time.deltaTime / Vector3.Distance (transform.position, toClimb));	
		}
		if (isJump) {
			// Only jumps that started above the roof height in JumpUp are checked, against ground
			// up to 150 units below. More than 1 unit up plays the fly animation with root motion;
			// between 0.01 and 1 unit it lands, unless the ground below is tagged Roof, Building
			// or Untagged.
			if (Physics.Raycast (transform.position,  -Vector3.up , out hitInfo, 150f) && IsJumpFromRoof) {
				print ("Jump From Roof...");
				Debug.DrawLine (transform.position, hitInfo.point,Color.green);
				if(Vector3.Distance (transform.position, hitInfo.point) > 1f){
					print ("Fly");
					myAnim.SetBool ("JumpFly",true);	
					myAnim.applyRootMotion = true;

					Debug.DrawLine (transform.position, hitInfo.point,Color.white);
				}
				else if (Vector3.Distance (transform.position, hitInfo.point) < 1f && Vector3.Distance (transform.position, hitInfo.point) > 0.01f) {
					
					if (hitInfo.collider.tag == "Roof" || hitInfo.collider.tag == "Building") {
						return;
					}
					if (hitInfo.collider.tag == "Untagged") {
						return;
					}
					Debug.DrawLine (transform.position, hitInfo.point, Color.red);

					print ("Landing...");
					print ("Landing due to : " + hitInfo.collider.name);
					print ("Landing due to : " + hitInfo.collider.tag);
					myAnim.SetBool ("JumpFly",false);	
					myAnim.applyRootMotion = false;

					myAnim.SetBool ("JumpFlyLand", true);
					myAnim.SetFloat ("LandType", 0);
					// The wait coroutine clears JumpFlyLand and isJump one second later.
					StartCoroutine (wait ());
					navMeshAgent.enabled = true;
				}
				else{
					print ("Not Fly...");
				}
			}
		}
	}

	/// <summary>
	/// Called by the CharacterController when it touches a collider while moving; Floor hits are
	/// ignored before pickup or landing checks.
	/// </summary>
	void OnControllerColliderHit (ControllerColliderHit other)
	{
		if (other.collider.tag == "Floor") {
			return;
		}
		if (other.collider.tag == "BatWeapon") {
			// The PlayerPrefs key keeps the pickup recorded across sessions.
			if (!PlayerPrefs.HasKey ("GetBatWeapon")) {
				PlayerPrefs.SetInt ("GetBatWeapon", 1);
			}
			// Child 0 is hidden at once, and DisableWait deactivates the whole pickup one second
			// later.
			other.collider.transform.GetChild (0).gameObject.SetActive (false);
			StartCoroutine (DisableWait (other.collider.transform.gameObject));
			if (!IsFirstTime) {
				IsFirstTime = true;
				FindObjectOfType<PlayerInputCtrl> ().GetWeapon (0);
			}
		} else if (other.collider.tag == "GunWeapon") {
			if (!PlayerPrefs.HasKey ("GetGunWeapon")) {
				PlayerPrefs.SetInt ("GetGunWeapon", 1);
			}
			other.collider.transform.GetChild (0).gameObject.SetActive (false);
			StartCoroutine (DisableWait (other.collider.transform.gameObject));
			if (!IsFirstTime) {
				IsFirstTime = true;
				FindObjectOfType<PlayerInputCtrl> ().GetWeapon (2);
			}
		}
		// Touching any non-Floor collider during a roof jump plays the landing with LandType 1, in
		// place of the LandType 0 used by the raycast landing in Update.
		if (isJump && IsJumpFromRoof) {
			print (("Is Jump : Collide with : " + other.collider.name));
			myAnim.SetBool ("JumpFlyLand", true);
			myAnim.SetFloat ("LandType", 1);

		}
	}
	IEnumerator DisableWait(GameObject Obj){
		yield return new WaitForSeconds (1f);
		Obj.SetActive (false);
		StopCoroutine (DisableWait (Obj));

	}
	IEnumerator wait ()
	{
		yield return new WaitForSeconds (1f);
		myAnim.SetBool ("JumpFlyLand", false);
		isJump = false;
	}


	/// <summary>
	/// Lift target is 2 units along -x and 10 units up: from (5, 3, 0) it becomes (3, 13, 0).
	/// </summary>
	void SetPos(){
		isUpB4Fly = false;
		upPos = transform.position;
		upPos.x -= 2;
		upPos.y += 10;
	}

	/// <summary>
	/// The Active/Disable pairs below are meant to be called at the start and end of a strike, and
	/// each toggles one hit collider.
	/// </summary>
	public void PunchRightEventDisable ()
	{
		print ("Punch Right Disable");
		RightHandCollider.enabled = false;

	}

	public void PunchRightEventActive ()
	{
		print ("Punch Right Active");
		RightHandCollider.enabled = true;

	}

	public void PunchLeftEventDisable ()
	{
		print ("Punch Left Disable");
		LeftHandCollider.enabled = false;
	}

	public void PunchLeftEventActive ()
	{
		print ("Punch Left Active");
		LeftHandCollider.enabled = true;

	}

	public void KickLeftEventActive ()
	{
		LeftFootCollider.enabled = true;
	}

	public void KickLeftEventDisable ()
	{
		LeftFootCollider.enabled = false;
	}

	public void KickRightEventActive ()
	{
		RightFootCollider.enabled = true;
	}

	public void KickRightEventDisable ()
	{
		RightFootCollider.enabled = false;
	}

	public void BatEventActive ()
	{
		BatCollider.enabled = true;
	}

	public void BatEventDisactive ()
	{
		BatCollider.enabled = false;
	}
		
	public void evade ()
	{
		myAnim.SetTrigger ("Evading");
	}

	public void RunFast ()
	{
		
	}

	public void CreateRope()
	{
		SetPos ();
	}

	/// <summary>
	/// Unlike PlayerDead, this removes the health bar and destroys the object at once, without a
	/// death animation or game over.
	/// </summary>
	public void Detach(){
		if (myAnim) {
			myAnim.Rebind ();
		}
		HealthBar.DestroyHealthBar();
		Destroy (this.gameObject);
	}
	public void PlayerDead ()
	{
		if (myAnim) {
			// Rebind returns the Animator to its default state before Death is triggered.
			myAnim.Rebind ();
			myAnim.SetTrigger ("Death");
		}
		UIManager uiManager = FindObjectOfType<UIManager> ();
		uiManager.GameOver ();
		Destroy (this.gameObject, 2f);
	}
	/// <summary>
	/// In combat mode this resets CombatType to idle and matches IdleType to the weapon index;
	/// otherwise MeleeType is set to 0 whenever it differs from currentSpeed, and Melee is turned
	/// off.
	/// </summary>
	public void StartIdle (float currentSpeed)
	{
		if (myAnim.GetBool ("CombatMode")) {
			
			if (myAnim.GetFloat ("CombatType") != 0) {
				
				myAnim.SetFloat ("CombatType", 0);
				myAnim.ResetTrigger ("Evading");
			}
			if (myAnim.GetFloat ("IdleType") != ShootTypeIndex) {
				myAnim.SetFloat ("IdleType", ShootTypeIndex);
			}
		} else {
			
			if (myAnim.GetFloat ("MeleeType") != currentSpeed) {
				myAnim.SetFloat ("MeleeType", 0);
			}
			if (myAnim.GetBool ("Melee")) {
				myAnim.SetBool ("Melee", false);
				myAnim.ResetTrigger ("Evading");
			}
		}
	}

	/// <summary>
	/// CombatType 1 means walk and 2 (in StartRunning) means run; outside combat, currentSpeed goes
	/// straight into MeleeType.
	/// </summary>
	public void StartWalking (float currentSpeed)
	{
		if (myAnim.GetBool ("CombatMode")) {
			
			myAnim.SetFloat ("CombatType", 1);
			myAnim.SetFloat ("WalkType", ShootTypeIndex);

		} else {
			
			myAnim.SetFloat ("MeleeType", currentSpeed);
			if (!myAnim.GetBool ("Melee")) {
				myAnim.SetBool ("Melee", true);
			}
		}
	}

	public void StartRunning (float currentSpeed)
	{
		if (myAnim.GetBool ("CombatMode")) {
			
			myAnim.SetFloat ("CombatType", 2);
			print ("Run Anim");
			myAnim.SetFloat ("RunType", ShootTypeIndex);

		} else {
			
			myAnim.SetFloat ("MeleeType", currentSpeed);
			if (!myAnim.GetBool ("Melee")) {
				myAnim.SetBool ("Melee", true);
			}
		}
	}

	/// <summary>
	/// index only sets the Animator's ShootType; w picks the gun weapon and becomes ShootTypeIndex.
	/// </summary>
	public void SwitchMyWeapon (int index, int w)
	{
		myAnim.SetFloat ("ShootType", index);
		gun.SelectWeapon (w);
		ShootTypeIndex = w;
	}

	public void shoot (bool shoot)
	{

		print ("Shooooting");

		// Releasing sets CombatType back to the weapon index rather than to 0, and the gun fires
		// only when ShootTypeIndex is above 0.
		if (shoot) {
			myAnim.SetFloat ("CombatType", 3);
		} else {
			myAnim.SetFloat ("CombatType", ShootTypeIndex);
		}
		if (ShootTypeIndex > 0) {
			gun.shoot (shoot);
		}
	}
	public void ChangePlayerMode(int index, int w){
		// Toggles the mode; Rebind then resets every other Animator parameter, so only the values
		// set below survive. Leaving combat selects gun weapon 3.
		CombatMode = !CombatMode;
		ShootTypeIndex = w;
		myAnim.Rebind();
		myAnim.SetBool ("CombatMode", CombatMode);
		if (CombatMode) {
			myAnim.SetFloat ("ShootType", index);
			gun.SelectWeapon (ShootTypeIndex);
			myAnim.SetBool ("IdleCombat", true);
			myAnim.SetBool ("IdleMelee", false);
		} else {
			myAnim.SetBool ("IdleMelee", true);
			myAnim.SetBool ("IdleCombat", false);
			gun.SelectWeapon (3);
		}

	}
	public bool getPlayerMode(){
		return CombatMode;
	}
	/// <summary>
	/// Reapplies the idle flags for the current mode without toggling it.
	/// </summary>
	public void ChangeMode ()
	{
		if (CombatMode) {			
			myAnim.SetBool ("IdleCombat", true);
			myAnim.SetBool ("IdleMelee", false);
		} else {			
			myAnim.SetBool ("IdleMelee", true);
			myAnim.SetBool ("IdleCombat", false);
		}
	}

	public void punch (bool p)
	{
		myAnim.SetBool ("Punch", p);
	}

	public void kick (bool k)
	{
		myAnim.SetBool ("Kick", k);
	}


	public void StartFlying ()
	{
		myAnim.SetBool ("Fly", true);
		// With the CharacterController off, OnControllerColliderHit no longer fires, while all
		// four limb colliders stay live.
		characterController.enabled = false;
		RightHandCollider.enabled = true;
		LeftHandCollider.enabled = true;
		LeftFootCollider.enabled = true;
		RightFootCollider.enabled = true;
	}

	public void ClimbPos ()
	{
		myAnim.SetBool ("isClimbing", true);
	}

	public void ClimbUp (float speed)
	{
		// Moves 1 unit per second for each frame it is called; speed only sets the ClimbType
		// parameter.
		transform.position += Vector3.up * 1f * Time.deltaTime;

		myAnim.SetFloat ("ClimbType", speed);
	}

	public void ClimbDown (float speed)
	{
		transform.position += -Vector3.up * 1f * Time.deltaTime;
		myAnim.SetFloat ("ClimbType", speed);
	}


	public void Climb (float speed)
	{
		myAnim.SetFloat ("ClimbType", speed);
	}

	public void ClimbRoof ()
	{
		myAnim.SetTrigger ("Climbed");
	}

	public void Jump ()
	{

	}

	public void JumpUp (ETCButton etc)
	{
		print ("Is JumpUp call...");   
		// Example: at y = 8 the jump counts as a roof jump and the button axis gravity is 6; at y
		// = 4 it is 9.2.
		IsJumpFromRoof = transform.position.y > 6f ? true : false;
		print ("IS JumpUp call : " + IsJumpFromRoof);
		etc.axis.gravity = (IsJumpFromRoof) ? 6f : 9.2f;
		etcButton = etc;
		JumpResponse (true);
	}
	public void JumpResponse(bool jumpValue){
		isJump = jumpValue;
		if (isJump) {

			// The NavMeshAgent is turned off so it does not hold the transform to the navmesh
			// during the jump. The foot colliders come on one second later through JumpWait.
			navMeshAgent.enabled = false;
			myAnim.SetTrigger ("Jump");
			StartCoroutine (JumpWait (true));
		} else {
			// Ending a jump turns off the foot colliders and root motion and hands movement back
			// to the agent.
			LeftFootCollider.enabled = false;
			RightFootCollider.enabled = false;
			myAnim.applyRootMotion = false;
			navMeshAgent.enabled = true;
		}
	}

	IEnumerator JumpWait(bool value){
		yield return new WaitForSeconds (1f);
		LeftFootCollider.enabled = value;
		RightFootCollider.enabled = value;
		StopCoroutine (JumpWait (value));
	}
	Vector3 toClimb;
	/// <summary>
	/// Sets a target 4 units above the current position. At 2 units per second, the one-second
	/// window before WaitClimbed clears IsClimbed moves the player about 2 units toward it.
	/// </summary>
	public void SetClimbedValue(){
		IsClimbed = true;                                                                                                   
		toClimb = transform.position;
		toClimb.y += 4;
		StartCoroutine (WaitClimbed ());

	}
	IEnumerator WaitClimbed(){
		yield return new WaitForSeconds (1f);
		IsClimbed = false;
		StopCoroutine (WaitClimbed ());
	}

}
