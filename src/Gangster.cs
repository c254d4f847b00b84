/*
 * Runs an enemy character on a NavMesh: it sets up the enemy's weapon and look, wanders between
 * random reachable points, and once alerted chases, faces and attacks a target object. Calling
 * setBehaviour (directly or through RandomBehaviour) starts everything: StartEnemy sets the
 * animator and gun, disables the hit colliders and launches the move coroutine that keeps choosing
 * agent destinations. Each frame Update reads Alerted, the distance to CurrTargetObj and the
 * agent's remaining distance, and from these picks speed, animation blend and whether to shoot.
 * Trigger contact, Damage and AlertEnemies raise the alert state, and AlertEnemies also re-arms
 * nearby enemies through ChangeBehave. Damage lowers totalHealth until EnemyDead stops the agent,
 * drops money and destroys the root object.
 */
using UnityEngine;
using System.Collections;

public class Gangster : MonoBehaviour
{
    public Animator Anim;
    public float totalHealth;
    public GunCS Gun;
    public Transform MainBody;
    public e GansgterType;
    /// <summary>
    /// Chooses the Update branch (Bat melee-chases, every other value uses the distance bands) and
    /// which weapon and animation indices SwitchMyWeapon receives.
    /// </summary>
    public w GansgterWeapon;
    /// <summary>
    /// Mirrors the animator bool "CombatMode", which StartIdle, StartWalking and StartRunning read
    /// to pick the combat or melee parameter set.
    /// </summary>
    public bool CombatMode = false;
    /// <summary>
    /// Switches Update between wandering and chasing. Trigger contact, hit animations, getAlerted
    /// and AlertEnemies set it; leaving the 30 unit band and DisableAlert clear it.
    /// </summary>
    public bool Alerted;
    [Range(0.0f,50.0f)]
    public float AlertRange = 0.0f;
    [Range(0.0f, 100.0f)]
    public float AttackRange = 0.0f;
    public NavMeshAgent Agent;
    public GameObject PlayerTarget;
    /// <summary>
    /// Object that Update chases and aims at. While it is null, Update does nothing after its
    /// hit-animation check.
    /// </summary>
    public GameObject CurrTargetObj;
    public GameObject PlayerTargetVehicle;
    /// <summary>
    /// Either "Player" or "Vehicle"; StartChangedEnemy passes it back to ChangeAimTarget to resolve
    /// CurrTargetObj again.
    /// </summary>
    public string targetName { get; set; }

    private int idleIndex;
    private int walkIndex;
    private int runIndex;
    private int shootIndex;
    /// <summary>
    /// Distance to CurrTargetObj, recomputed on alerted frames; the ranged branch compares it
    /// against 15 and 30.
    /// </summary>
    public float NextDistance;
    /// <summary>
    /// Radius of the random sphere and of the NavMesh sample in move. It is set to 15 whenever a
    /// point is picked around an alerted target.
    /// </summary>
    public float walkRadius = 15;
    public float walkSpeed = 2;
    public float runSpeed = 4;
    public float stayTime = 5;
    public float shootTime = 5;
    /// <summary>
    /// Animation blend value eased at 2 units per second; from 0 it reaches 1 in 0.5 seconds, and
    /// StartIdle, StartWalking and StartRunning write it to "MeleeType".
    /// </summary>
    private float meleSpeed;
    public SkinnedMeshRenderer Skin;
    public Material[] Faces;
    public Material[] Uniforms;
    /// <summary>
    /// Set by hitMe and cleared by followMe; in the Bat branch it decides whether the agent stops
    /// next to the target or runs at it.
    /// </summary>
    private bool isNearTo;
    private NavMeshPath path;
    /// <summary>
    /// Handle of the running move coroutine. It is stopped before each restart so only one
    /// coroutine sets agent destinations at a time.
    /// </summary>
    private Coroutine moving;
    /// <summary>
    /// Handle of the current target search, stopped before a new one starts.
    /// </summary>
    private Coroutine searching;
    public Vector3 currTarget;
    /// <summary>
    /// Set when a ranged enemy reaches its point within 15 units; move only opens a shootTime
    /// firing window while it is true.
    /// </summary>
    private bool activateShoot = false;
    private bool isDead = false;
    public bool canStop;
    public bool canShoot;
    /// <summary>
    /// True on frames when the "Hites" state is playing; Damage does not retrigger a hit animation
    /// while it is set.
    /// </summary>
    private bool OnHit = false;
    public float attackTime = 5;
    private EnemyLocator HealthBar;
    public string[] HittingStrings = new string[] { "Hit", "Hit_1", "Hit_2", "Hit_3" };
    private int hitIndex;
    public GameObject MoneyPack;
    /// <summary>
    /// Animation index from SwitchMyWeapon: 0 for Normal and Bat, 1 for Pistol, 2 for Rifle. Only
    /// values above 0 let ShootWait call Gun.shoot.
    /// </summary>
    public int ShootTypeIndex;
	/// <summary>
	/// Gate that keeps at most one ShootWait pending.
	/// </summary>
	bool IsFire;
    public SphereCollider RightHandCollider;
    public SphereCollider LeftHandCollider;
    public SphereCollider RightFootCollider;
    public SphereCollider LeftFootCollider;
    public CapsuleCollider BatCollider;
    /// <summary>
    /// Makes AlertEnemies start only once per alert; ResetAlert clears it at least 8 seconds later
    /// (the 3 second wait plus the 5 second Invoke).
    /// </summary>
    bool IsAlerted;
    PlayerInputCtrl PICTRL;
    /// <summary>
    /// Indexed by the type argument of SetInRadar.
    /// </summary>
    public Sprite []mapMarkers;
    /// <summary>
    /// Editor-only aid that draws the AlertRange sphere around the selected enemy.
    /// </summary>
    void OnDrawGizmosSelected()
    {

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(this.transform.position, AlertRange);
    }

    /// <summary>
    /// Any string other than the four names leaves GansgterWeapon as it was, and StartEnemy still
    /// runs.
    /// </summary>
    public void setBehaviour(string type)
    {
        if (type.Equals("Normal"))
            GansgterWeapon = w.Normal;
        else if (type.Equals("Bat"))
            GansgterWeapon = w.Bat;
        else if (type.Equals("Pistol"))
            GansgterWeapon = w.Pistol;
        else if (type.Equals("Rifle"))
            GansgterWeapon = w.Rifle;

     
        StartEnemy();
    }
    /// <summary>
    /// Full start-up: reskins the model, finds the health bar in a parent, rebinds the animator so
    /// parameters start clean, then sets weapon, CombatMode and idle pose and begins wandering.
    /// Normal maps to animation 0 with weapon 10, Bat to 0 and 0, Pistol to 1 and 1, Rifle to 2 and
    /// 2.
    /// </summary>
    void StartEnemy()
    {
        changeUniform();
        HealthBar = transform.GetComponentInParent<EnemyLocator>();
        Anim.Rebind();


        if (GansgterWeapon == w.Normal)
        {
            SwitchMyWeapon(0, 10);
            Debug.Log("Animation 0 : Weapon 10 ...");
            CombatMode = false;
        }
        else if (GansgterWeapon == w.Bat)
        {
            SwitchMyWeapon(0, 0);
            CombatMode = true;
        }
        else if (GansgterWeapon == w.Pistol)
        {
            SwitchMyWeapon(1, 1);
            CombatMode = true;
        }
        else if (GansgterWeapon == w.Rifle)
        {
            SwitchMyWeapon(2, 2);
            CombatMode = true;
        }
        Gun.isGansgter = true;
        Anim.SetBool("CombatMode", CombatMode);
        // The hit colliders start off, and only the animation event methods below turn them on
        // during a swing.
        RightHandCollider.enabled = false;
        LeftHandCollider.enabled = false;
        LeftFootCollider.enabled = false;
        RightFootCollider.enabled = false;
        BatCollider.enabled = false;
        StartIdle(0.0f);
        targetName = "Player";
        hitIndex = Random.Range(0, HittingStrings.Length);
        // Begins the wander cycle; move picks the first destination.
        moving = StartCoroutine(move());
    }
    /// <summary>
    /// Matches "Rifile", not "Rifle", for the rifle, which is the string AlertEnemies passes.
    /// Unmatched strings keep the current weapon.
    /// </summary>
    public void ChangeBehave(string type)
    {
        if (type.Equals("Normal"))
            GansgterWeapon = w.Normal;
        else if (type.Equals("Bat"))
            GansgterWeapon = w.Bat;
        else if (type.Equals("Pistol"))
            GansgterWeapon = w.Pistol;
        else if (type.Equals("Rifile"))
            GansgterWeapon = w.Rifle;
     
        StartChangedEnemy();
    }
    /// <summary>
    /// Lighter re-arm for an enemy already running: it keeps the skin, animator state and move
    /// coroutine, and only swaps the weapon, combat flag and target.
    /// </summary>
    void StartChangedEnemy()
    {
        if (GansgterWeapon == w.Normal)
        {
            SwitchMyWeapon(0, 10);
            CombatMode = false;
        }
        else if (GansgterWeapon == w.Bat)
        {
            SwitchMyWeapon(0, 0);
            CombatMode = true;
        }
        else if (GansgterWeapon == w.Pistol)
        {
            SwitchMyWeapon(1, 1);
            CombatMode = true;
        }
        else if (GansgterWeapon == w.Rifle)
        {
            SwitchMyWeapon(2, 2);
            CombatMode = true;
        }
        Gun.isGansgter = true;
        Anim.SetBool("CombatMode", CombatMode);
        // Clears the melee locomotion flag so an enemy switching from fists to a gun leaves the
        // melee blend.
        if (Anim.GetBool("Melee"))
        {
            Anim.SetBool("Melee", false);
        }
        RightHandCollider.enabled = false;
        LeftHandCollider.enabled = false;
        LeftFootCollider.enabled = false;
        RightFootCollider.enabled = false;
        BatCollider.enabled = false;

        StartIdle(0.0f);
        // Looks up CurrTargetObj again using the stored target kind, which may start a search
        // coroutine.
        ChangeAimTarget(targetName);
    }
    /// <summary>
    /// Needs a renderer with at least three material slots and non-empty Faces and Uniforms arrays.
    /// Slot 0 gets the face and slot 2 the uniform. The array is edited and assigned back because
    /// sharedMaterials returns a copy.
    /// </summary>
    void changeUniform()
    {
        int t = Random.Range(0, Uniforms.Length);
        int h = Random.Range(0, Faces.Length);

        Material[] mats = Skin.sharedMaterials;

        mats[0] = Faces[h];
        mats[2] = Uniforms[t];

        Skin.sharedMaterials = mats;
    }
    /// <summary>
    /// Waits a random 1 to 2 seconds, then looks for the "VehiclePlayer" tag about once a second
    /// until something is found, and then makes it the current target.
    /// </summary>
    IEnumerator findingPlayerVehicle()
    {
        yield return new WaitForSeconds(Random.Range(1f, 2f));
        print(PlayerTargetVehicle + " Searching...");
        while (PlayerTargetVehicle == null)
        {
            PlayerTargetVehicle = GameObject.FindGameObjectWithTag("VehiclePlayer");
            yield return null;
            yield return new WaitForSeconds(1f);
        }
        targetName = "Vehicle";
        CurrTargetObj = PlayerTargetVehicle;
        print("Found : "+ targetName + "   =>" + CurrTargetObj.name);
        StopCoroutine(findingPlayerVehicle());
    }
    /// <summary>
    /// Same polling as the vehicle search, but it looks for the "CameraLookAt" tag and sets
    /// targetName to "Player".
    /// </summary>
    IEnumerator findingPlayer()
    {
        yield return new WaitForSeconds(Random.Range(1f, 2f));
        print(targetName + " Searching...");
        while (PlayerTarget == null)
        {
            PlayerTarget = GameObject.FindGameObjectWithTag("CameraLookAt");
            yield return null;
            yield return new WaitForSeconds(1f);
        }
        targetName = "Player";
        CurrTargetObj = PlayerTarget;
        StopCoroutine(findingPlayer());
    }
    /// <summary>
    /// Uses a cached reference at once when it has one, and otherwise starts a search, stopping any
    /// earlier one first. Strings other than "Player" and "Vehicle" change nothing.
    /// </summary>
    public void ChangeAimTarget(string t)
    {
        if (t == "Player")
            if (PlayerTarget == null)
            {
                if (searching != null) StopCoroutine(searching);
                searching = StartCoroutine(findingPlayer());
            }
            else
                CurrTargetObj = PlayerTarget;
        else if (t == "Vehicle")
            if (PlayerTargetVehicle == null)
            {
                if (searching != null) StopCoroutine(searching);
                searching = StartCoroutine(findingPlayerVehicle());

            }
            else
                CurrTargetObj = PlayerTargetVehicle;
    }
    public GameObject GetAimTarget()
    {
        return CurrTargetObj;
    }
    void Start()
    {
	    if(PlayerPrefs.GetInt("CompletedTasks",0)==3)
	    {
	    }
    }
    /// <summary>
    /// Per-frame decision tree: dead enemies are skipped, a playing hit animation freezes the
    /// enemy, and then the alert state, weapon and distance bands set agent speed, animation and
    /// shooting.
    /// </summary>
    void Update()
    {
	    if(Input.GetKeyUp(KeyCode.A))
	    {
		    
	    }
        if (isDead == true)
            return;
        // While the "Hites" state plays, the agent is halted, shooting is turned off, the enemy
        // becomes alerted, and the rest of the frame is skipped.
        if (Anim.GetCurrentAnimatorStateInfo(0).IsName("Hites"))
        {
            if (Anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0f)
            {
                Agent.speed = 0f;
                Agent.acceleration = 120;
                print("Oh man ! i' hitting....");
                canShoot = false;
                OnHit = true;
                Shooting(canShoot);
                Agent.Stop();
                if (!Alerted)
                {
                    Alerted = true;
                }
                return;
            }
        }
        OnHit = false;
        if (CurrTargetObj)
        {
            if (Alerted)
            {
                // Alerting nearby enemies happens once per alert, not every frame.
                if (!IsAlerted)
                {
                    IsAlerted = true;
                    StartCoroutine(AlertEnemies());
                }
                if (CurrTargetObj)
                {
                    meleSpeed = Mathf.MoveTowards(meleSpeed, 1, Time.deltaTime * 2f);
                    NextDistance = Vector3.Distance(this.transform.position, CurrTargetObj.transform.position);
                    // Bat enemies keep their destination on the target and rely on isNearTo, which
                    // the trigger callbacks set, instead of the distance bands.
                    if (GansgterWeapon == w.Bat)
                    {

                        if (Agent.destination != CurrTargetObj.transform.position)
                            Agent.SetDestination(CurrTargetObj.transform.position);
                        if (isNearTo)
                        {
                            // Stopping also ends the move coroutine so it cannot send the agent to
                            // a new wander point while the enemy stands next to the target.
                            if (Agent.speed != 0)
                            {
                                if (moving != null) StopCoroutine(moving);
                                Agent.speed = 0;
                                Agent.Stop();

                            }
                        }
                        else
                        {
                            if (Agent.speed != runSpeed)
                            {
                                if (moving != null) StopCoroutine(moving);
                                Agent.speed = runSpeed;
                                Agent.Resume();
                            }
                        }
                        if (!canShoot)
                        {
                            StartRunning(meleSpeed);
                            MainBody.transform.rotation = Quaternion.Slerp(MainBody.transform.rotation, this.transform.parent.rotation, Time.deltaTime * 20);
                        }
                        else
                        {
                            // The height difference is removed so the body only turns about the
                            // vertical axis and never tilts toward a higher or lower target.
                            Vector3 toTarget = (CurrTargetObj.transform.position - MainBody.transform.position);
                            toTarget.y = 0;
                            Quaternion toRotation = Quaternion.LookRotation(toTarget);
                            MainBody.transform.rotation = Quaternion.Slerp(MainBody.transform.rotation, toRotation, Time.deltaTime * 20);
                        }
                        Shooting(canShoot);
                    }
                    else
                    {
                        // Three bands on NextDistance: under 15 the enemy stops at its point and
                        // shoots, 15 to 30 it chases, and 30 or more it drops the alert. For
                        // example, at 20 units it runs, and at 10 units with the agent within 1
                        // unit of its point it stops and fires.
                        if (NextDistance < 30f)
                        {
                            Debug.Log("Current Object within 30 Distance : " + this.transform.root.name);
                            if (NextDistance < 15f)
                            {
                                Debug.Log("Current Object within 15 Distance : " + this.transform.root.name);
                                // On arrival, move is restarted. Because activateShoot is now set,
                                // move holds canShoot true for shootTime before it sends the agent
                                // to a new point near the target.
                                if (Agent.remainingDistance <= 1f)
                                {
                                    canShoot = true;
                                    activateShoot = true;

                                    if (Agent.speed != 0)
                                    {
                                        Agent.acceleration = 60;
                                        Agent.speed = 0;
                                        Agent.Stop();
                                        if (moving != null) StopCoroutine(moving);
                                        moving = StartCoroutine(move());
                                    }
                                }
                                else
                                {
                                    if (Agent.speed != runSpeed)
                                    {
                                        Agent.acceleration = 5f;
                                        Agent.speed = runSpeed;
                                        Agent.Resume();
                                    }
                                    meleSpeed = Mathf.MoveTowards(meleSpeed, 1f, Time.deltaTime * 2f);
                                    StartRunning(meleSpeed);
                                    activateShoot = false;
                                    canShoot = false;
                                }
                                Shooting(canShoot);
                                if (canShoot && CurrTargetObj != null)
                                {
                                    // Unarmed enemies still turn toward the target, but only armed
                                    // ones point the gun at it.
                                    if (GansgterWeapon != w.Normal)
                                        Gun.setAimToTarget(CurrTargetObj.transform);

                                    Vector3 toTarget = (CurrTargetObj.transform.position - MainBody.transform.position);
                                    toTarget.y = 0;
                                    Quaternion toRotation = Quaternion.LookRotation(toTarget);
                                    MainBody.transform.rotation = Quaternion.Slerp(MainBody.transform.rotation, toRotation, Time.deltaTime * 10);
                                }
                                else
                                {

                                    MainBody.transform.rotation = Quaternion.Slerp(MainBody.transform.rotation, this.transform.parent.rotation, Time.deltaTime * 10);

                                }
                            }
                            else
                            {
                                // The path is only rebuilt once the target has moved more than 1
                                // unit from the agent's destination, so it is not recomputed every
                                // frame.
                                if (Vector3.Distance(Agent.destination, CurrTargetObj.transform.position) > 1f)
                                {
                                    currTarget = Vector3.zero;
                                    if (moving != null) StopCoroutine(moving);
                                    moving = StartCoroutine(move());
                                    Agent.SetDestination(CurrTargetObj.transform.position);
                                }
                                if (Agent.speed !=	runSpeed)
                                {
                                    Agent.acceleration = 5f;
                                    Agent.speed = runSpeed;
                                    Agent.Resume();
                                }

                                MainBody.transform.rotation = Quaternion.Slerp(MainBody.transform.rotation, this.transform.parent.rotation, Time.deltaTime * 10);
                                meleSpeed = Mathf.MoveTowards(meleSpeed, 1f, Time.deltaTime * 2f);
                                StartRunning(meleSpeed);

                                activateShoot = false;
                                canShoot = false;
                                Shooting(canShoot);
                            }
                        }
                        else
                        {
                            // Out of range: the alert drops now, but this frame still runs, and
                            // the next frame takes the unalerted walking branch.
                            Alerted = false;
                            meleSpeed = Mathf.MoveTowards(meleSpeed, 1f, Time.deltaTime * 2f);
                            StartRunning(meleSpeed);
                            canShoot = false;
                            Shooting(canShoot);
                            if (Agent.remainingDistance <= 1f)
                            {
                                if (Agent.speed != 0)
                                {
                                    Agent.acceleration = 60;
                                    Agent.speed = 0;
                                    Agent.Stop();
                                    if (moving != null) StopCoroutine(moving);
                                    moving = StartCoroutine(move());
                                }
                            }
                            else
                            {
                                if (Agent.speed != runSpeed)
                                {
                                    Agent.acceleration = 5f;
                                    Agent.speed = runSpeed;
                                    Agent.Resume();
                                }

                            }
                        }
                    }
                }
                else
                {
                    meleSpeed = Mathf.MoveTowards(meleSpeed, 1f, Time.deltaTime * 2f);
                    StartRunning(meleSpeed);
                    canShoot = false;
                    Shooting(canShoot);
                    if (Agent.remainingDistance <= 1f)
                    {
                        if (Agent.speed != 0)
                        {
                            Agent.acceleration = 60;
                            Agent.speed = 0;
                            Agent.Stop();
                            if (moving != null) StopCoroutine(moving);
                            moving = StartCoroutine(move());
                        }
                    }
                    else
                    {
                        if (Agent.speed != runSpeed)
                        {
                            Agent.acceleration = 5f;
                            Agent.speed = runSpeed;
                            Agent.Resume();
                        }
                    }
                }
            }
            else
            {
                // Unalerted wander: the enemy walks toward the point move chose. Within 1 unit it
                // eases to idle, stops, and restarts move, which waits stayTime before choosing
                // the next point.
                if (Agent.remainingDistance > 1f)
                {
                    meleSpeed = Mathf.MoveTowards(meleSpeed, 1f, Time.deltaTime * 2f);
                    StartWalking(meleSpeed);
                    if (Agent.speed != walkSpeed)
                    {
                        Agent.acceleration = 5;
                        Agent.speed = walkSpeed;
                        Agent.Resume();
                    }
                }
                else
                {
                    meleSpeed = Mathf.MoveTowards(meleSpeed, 0, Time.deltaTime * 2f);
                    StartIdle(meleSpeed);
                    if (Agent.speed != 0)
                    {
                        Agent.acceleration = 60;
                        Agent.speed = 0;
                        Agent.Stop();
                        if (moving != null) StopCoroutine(moving);
                        moving = StartCoroutine(move());
                        if (canShoot)
                            canShoot = false;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Puts the enemy into close-contact mode: wandering stops and shooting is allowed.
    /// </summary>
    public void hitMe()
    {
        if (moving != null) StopCoroutine(moving);
        isNearTo = true;
        canShoot = true;
    }
    /// <summary>
    /// Reacts to objects tagged "Player" or "FighterPlayer". The weapon test accepts all four
    /// values of w.
    /// </summary>
    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag.Equals("Player") || coll.gameObject.tag.Equals("FighterPlayer"))
            if (GansgterWeapon == w.Bat || GansgterWeapon == w.Normal || GansgterWeapon == w.Pistol || GansgterWeapon == w.Rifle)
            {
                hitMe();
                print(coll.gameObject.name + " Enemy ENTER");
                if (!Alerted)
                {
                    print("Alerted...");
                    Alerted = true;
                }
            }
    }
    /// <summary>
    /// Only Bat enemies go back to chasing when the player leaves; the others keep isNearTo and
    /// canShoot.
    /// </summary>
    void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.tag.Equals("Player") || coll.gameObject.tag.Equals("FighterPlayer"))
            if (GansgterWeapon == w.Bat)
            {
                followMe();
            }
    }
    public void followMe()
    {
        isNearTo = false;
        canShoot = false;
    }
    public void getAlerted()
    {
        Debug.Log("Get alerted call...");
        Alerted = true;
    }
    /// <summary>
    /// Keeps sampling random points inside walkRadius, centred on the target when alerted and on
    /// the enemy otherwise, snaps each to the NavMesh, and retries one frame later until a complete
    /// path exists. It then waits (a shootTime firing window, 0.1 seconds, or stayTime) before
    /// handing the point to the agent.
    /// </summary>
    IEnumerator move()
    {
        if (isDead)
            yield break;

        path = new NavMeshPath();
        NavMeshHit hit;
        do
        {
            Vector3 randomDirection = Random.insideUnitSphere * walkRadius;
            if (Alerted && CurrTargetObj != null)
            {
                walkRadius = 15;
                randomDirection += CurrTargetObj.transform.position;
            }
            else
            {
                randomDirection += this.transform.position;
            }
            if (NavMesh.SamplePosition(randomDirection, out hit, walkRadius, NavMesh.AllAreas) == true && NavMesh.CalculatePath(this.transform.position, hit.position, NavMesh.AllAreas, path) == true)
            {

                if (hit.position.x == Mathf.Infinity)
                    yield return null;
            }
            yield return null;
        } while (path.status != NavMeshPathStatus.PathComplete);
        currTarget = hit.position;
        // The destination is only applied when its x coordinate is finite.
        if (currTarget.x != Mathf.Infinity)
        {
            if (Alerted)
            {
                // The firing window needs an armed weapon, arrival within the 15 unit band and a
                // live target.
                if (GansgterWeapon != w.Normal && activateShoot && CurrTargetObj != null)
                {
                    canShoot = true;
                    yield return new WaitForSeconds(shootTime);
                    canShoot = false;
                }
                else
                {
                    yield return new WaitForSeconds(0.1f);
                }

            }
            else
            {
                yield return new WaitForSeconds(stayTime);
            }
            Agent.SetDestination(currTarget);
        }
        StopCoroutine(move());
    }
    /// <summary>
    /// Alerts every object tagged "Enemy" within AlertRange and re-arms it by GameController's
    /// SelectedLevel: levels 3 gets Pistol, 4 to 10 get the rifle, and all other levels get Bat.
    /// Enemies farther away have their alert cleared. After 3 seconds this enemy checks
    /// DisableAlert, and ResetAlert runs 5 seconds after that.
    /// </summary>
    IEnumerator AlertEnemies()
    {
        GameObject[] enemies;
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        if (enemies.Length < 1)
        {
            yield return null;
        }

        foreach (GameObject enemy in enemies)
        {

            // A yield here only pauses for one frame, and the same enemy is then processed, so the
            // loop is spread over several frames.
            if (enemy.name != "Danger Enemy")
            {
                yield return null;
            }
            Gangster selectedEnemy = enemy.GetComponent<Gangster>();
            if (Vector3.Distance(enemy.transform.position, this.transform.position) < AlertRange)
            {
                if (selectedEnemy)
                {
                    selectedEnemy.Alerted = true;
                    Debug.Log("Alerted change behave : " + GameController.Instance.SelectedLevel);
                    switch (GameController.Instance.SelectedLevel)
                    {
                        case 1:
                            selectedEnemy.ChangeBehave("Bat");
                            break;
                        case 2:
                            selectedEnemy.ChangeBehave("Bat");
                            break;
                        case 3:
                            selectedEnemy.ChangeBehave("Pistol");
                            break;
                        case 4:
                            selectedEnemy.ChangeBehave("Rifile");
                            break;
                        case 5:
                            selectedEnemy.ChangeBehave("Rifile");
                            break;
                        case 6:
                            selectedEnemy.ChangeBehave("Rifile");
                            break;
                        case 7:
                            selectedEnemy.ChangeBehave("Rifile");
                            break;
                        case 8:
                            selectedEnemy.ChangeBehave("Rifile");
                            break;
                        case 9:
                            selectedEnemy.ChangeBehave("Rifile");
                            break;
                        case 10:
                            selectedEnemy.ChangeBehave("Rifile");
                            break;
                        default:
                            selectedEnemy.ChangeBehave("Bat");
                            break;
                    }
                }
            }
            else
            {
                if (selectedEnemy)
                {
                    selectedEnemy.Alerted = false;
                }
            }
        }
        StopCoroutine(AlertEnemies());
        yield return new WaitForSeconds(3f);
        DisableAlert();
        Invoke("ResetAlert", 5f);
    }
    /// <summary>
    /// Called by name through Invoke from AlertEnemies, which lets this enemy spread an alert
    /// again.
    /// </summary>
    void ResetAlert()
    {
        IsAlerted = false;
    }
    /// <summary>
    /// Alerts the enemy when its parent is named "Danger Enemy" and the target is under 30 units
    /// away.
    /// </summary>
    void FindTarget()
    {
        if (transform.parent.name == "Danger Enemy" && CurrTargetObj != null)
        {

            if (Vector3.Distance(transform.position, CurrTargetObj.transform.position) < 30)
            {
                Alerted = true;
            }
        }
    }
    /// <summary>
    /// Only the animator's "CombatMode" is turned off here; the CombatMode field keeps its value.
    /// </summary>
    void DisableAlert()
    {
        if (CurrTargetObj != null)
        {
            if (Vector3.Distance(transform.position, CurrTargetObj.transform.position) > AttackRange)
            {
                Alerted = false;
                if (Anim.GetBool("CombatMode"))
                {
                    Anim.SetBool("CombatMode", Alerted);
                }

            }
        }
    }
    /// <summary>
    /// Health is only lowered while the enemy is alive, and the death branch runs once because
    /// isDead is set first. The bar value is health divided by 100, so 60 health left gives 0.6.
    /// </summary>
    public void Damage(float dmg)
    {
        if (!isDead)
            totalHealth -= dmg;

        if (totalHealth <= 0f && !isDead)
        {
            totalHealth = 0f;
            isDead = true;
            EnemyDead();
            if (HealthBar)
            {
                HealthBar.DestroyHealthBar();
            }
            return;
        }

        if (!OnHit)
        {
            // Always fires the first hit trigger name, and only when a hit animation is not
            // already playing.
            Anim.SetTrigger(HittingStrings[0]);
        }
        float rt = totalHealth / 100f;
        if (HealthBar)
        {
            HealthBar.updateBarValue(rt);
        }
    }
    /// <summary>
    /// Halts the agent, plays the death trigger and drops a money pack worth 50 to 199
    /// (Random.Range excludes the integer maximum). The pack prefab needs a "MoneyStack" child with
    /// a MoneyPack component.
    /// </summary>
    public void EnemyDead()
    {
        if (moving != null) StopCoroutine(moving);
        Agent.acceleration = 60;
        Agent.speed = 0;
        Agent.Stop();
        canShoot = false;

        if (Anim)
        {
            Anim.SetTrigger("Death");
        }

        if (MoneyPack)
        {
            GameObject money = (GameObject)Instantiate(MoneyPack, this.transform.position, Quaternion.identity);
            int gen = Random.Range(50, 200);
            money.transform.Find("MoneyStack").gameObject.GetComponent<MoneyPack>().SpecificCarCash = gen;
            money.name = "MoneyGift +" + gen.ToString();
        }
        // Turning off the capsule stops further trigger contacts after death.
        GetComponent<CapsuleCollider>().enabled = false;
        UIManager uiMngr = FindObjectOfType<UIManager>();
        // Only a root named "Danger Enemy" reports the kill to the UI.
        if (transform.root.name == "Danger Enemy")
        {
            Debug.Log("Danger Enemy Killed...");
            uiMngr.UITargetStatus(1);
        }
        else
        {
            Debug.Log("Normal Enemy Killed...");
        }
        // The 2 second delay lets the death animation play before the whole root object is
        // removed.
        Destroy(this.gameObject.transform.root.gameObject, 2f);
    }
    void RandomBehaviour()
    {
        // Each of the values 0 to 3 maps to one of the four weapon setups.
        int gen = Random.Range(0, 4); /*(default: min (inclusive), default: max (exclusive));*/
        switch (gen)
        {
            case 0:
                setBehaviour("Normal");

                break;
            case 1:
                setBehaviour("Bat");
                break;
            case 2:
                setBehaviour("Pistol");

                break;
            case 3:
                setBehaviour("Rifle");
                break;
            default:

                break;
        }
    }
    /// <summary>
    /// In combat mode this sets CombatType to 0 and IdleType to the weapon's animation index.
    /// Otherwise it writes the blend to MeleeType and clears Melee. Parameters are only written
    /// when they change.
    /// </summary>
    public void StartIdle(float currentSpeed)
    {
        if (Anim.GetBool("CombatMode"))
        {
            if (Anim.GetFloat("CombatType") != 0)
            {
                Anim.SetFloat("CombatType", 0);                
                Anim.ResetTrigger("Evading");
            }
            if (Anim.GetFloat("IdleType") != ShootTypeIndex)
            {
                Anim.SetFloat("IdleType", ShootTypeIndex);            
            }
        }
        else
        {
            if (Anim.GetFloat("MeleeType") != currentSpeed)
            {
                Anim.SetFloat("MeleeType", currentSpeed);
            }
            if (Anim.GetBool("Melee"))
            {
                Anim.SetBool("Melee", false);
                Anim.ResetTrigger("Evading");
            }
        }
    }
    /// <summary>
    /// In combat mode this sets CombatType to 1 with the weapon's walk index; otherwise it writes
    /// the blend and turns on Melee locomotion.
    /// </summary>
    public void StartWalking(float currentSpeed)
    {

        if (Anim.GetBool("CombatMode"))
        {
            Anim.SetFloat("CombatType", 1);
            Anim.SetFloat("WalkType", ShootTypeIndex);
        }
        else
        {
            Anim.SetFloat("MeleeType", currentSpeed);
            if (!Anim.GetBool("Melee"))
            {
                Anim.SetBool("Melee", true);
            }
        }
    }
    /// <summary>
    /// Same as StartWalking but with CombatType 2. In melee mode the two methods differ only in the
    /// blend value the caller passes.
    /// </summary>
    public void StartRunning(float currentSpeed)
    {
        if (Anim.GetBool("CombatMode"))
        {
            Anim.SetFloat("CombatType", 2);
            Anim.SetFloat("RunType", ShootTypeIndex);
        }
        else
        {
            Anim.SetFloat("MeleeType", currentSpeed);
            if (!Anim.GetBool("Melee"))
            {
                Anim.SetBool("Melee", true);
            }
        }
    }
    /// <summary>
    /// AnimIndex picks the weapon's animation set and is kept for the Idle, Walk and Run type
    /// parameters; weaponIndex picks the gun model.
    /// </summary>
    public void SwitchMyWeapon(int AnimIndex, int weaponIndex)
    {
        Anim.SetFloat("ShootType", AnimIndex);
        Gun.SelectWeapon(weaponIndex);
        ShootTypeIndex = AnimIndex;
    }
    public enum e { Normal, Fighter, Shooter };
    public enum b { Normal, RunAway, StreetFighting, StreetShooting };
    public enum w { Normal, Bat, Pistol, Rifle };
    /// <summary>
    /// Update calls this every frame, but while a ShootWait is pending further calls are ignored.
    /// So the enemy acts at most once per second, using the flag from the call that started the
    /// wait.
    /// </summary>
    public void Shooting(bool shoot)
    {
        if (IsFire == false)
        {
            IsFire = true;
            StartCoroutine(ShootWait(shoot));
        }
    }
    /// <summary>
    /// After one second it switches to the shooting animation when firing is requested. Pistol and
    /// rifle enemies also pass the flag to the gun, so false stops it firing.
    /// </summary>
    IEnumerator ShootWait(bool shoot)
    {
        yield return new WaitForSeconds(1f);
        if (shoot && Anim.GetFloat("CombatType") != 3)
        {
            Anim.SetFloat("CombatType", 3);
        }
        if (ShootTypeIndex > 0)
        {
            Gun.shoot(shoot);
        }
        IsFire = false;
        StopCoroutine(ShootWait(shoot));
    }
    void Dead()
    {
        canStop = true;
        canShoot = false;
    }
    /// <summary>
    /// Cached here for SetInRadar, which needs the fighter camera.
    /// </summary>
    void Awake()
    {
        PICTRL = FindObjectOfType<PlayerInputCtrl>();
    }

    #region animation Events


    /// <summary>
    /// Needs a MapMarker and an EnemyLocator in the target's parents; type must be a valid index
    /// into mapMarkers.
    /// </summary>
    void SetInRadar(GameObject target, int type)
    {
        target.GetComponentInParent<MapMarker>().markerSprite = mapMarkers[type];
        EnemyLocator enemyIcon = target.GetComponentInParent<EnemyLocator>();
        enemyIcon.changeMainCamera(PICTRL.getFighterCamera());

    }
    /// <summary>
    /// Animation events: each pair turns a hit collider on and off around the striking frames, so a
    /// punch, kick or bat only registers contact during the swing.
    /// </summary>
    public void PunchRightEventDisable()
    {
        print("Punch Right Disable");
        RightHandCollider.enabled = false;
    }
    public void PunchRightEventActive()
    {
        print("Punch Right Active");
        RightHandCollider.enabled = true;
    }
    public void PunchLeftEventDisable()
    {
        print("Punch Left Disable");
        LeftHandCollider.enabled = false;
    }
    public void PunchLeftEventActive()
    {
        print("Punch Left Active");
        LeftHandCollider.enabled = true;
    }
    public void KickLeftEventActive()
    {
        LeftFootCollider.enabled = true;
    }
    public void KickLeftEventDisable()
    {
        LeftFootCollider.enabled = false;
    }
    public void KickRightEventActive()
    {
        RightFootCollider.enabled = true;       
    }
    public void KickRightEventDisable()
    {
        RightFootCollider.enabled = false;
    }
    /// <summary>
    /// Bat swing window, turned on and off by animation events like the punch and kick pairs.
    /// </summary>
    public void BatEventActive()
    {
        print("Bat Left Active");
        BatCollider.enabled = true;
    }
    public void BatEventDisactive()
    {
        print("Bat Left DisActive");
        BatCollider.enabled = false;
    }
    #endregion
    public void SetTargetPlayer()
    {

    }
    public void SetTargetVehicle()
    {

    }
}
