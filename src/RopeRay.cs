/*
 * Each frame, casts a ray from this camera through a fixed viewport point onto the RopeArea layer.
 * When input asks for a rope, no rope is active and a Building is hit, it stores a target below
 * the hit point and draws a line from the RopePoint-tagged transform to the hit. It then disables
 * the player's NavMeshAgent, starts its flight, enables motion blur and switches every
 * FlyingManager to Flying. RopeController.isRopeCreated blocks further ropes, and EndFlying hides
 * the line and stops its per-frame update.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using System.Collections;

[RequireComponent(typeof(LineRenderer))]
[RequireComponent(typeof(Rigidbody))]
public class RopeRay : MonoBehaviour
{
    public Material lineMat;

    public MotionBlur motionBlurEffect;
    Transform lineStartPoint;

    public bool IsFly = false;
    public LineRenderer line;

    [SerializeField]
    GameObject hitPointObj;

    /// <summary>
    /// Set in Start; the raycast only sees colliders on the RopeArea layer.
    /// </summary>
    int ropableMask;

    Vector3 ropeTarget;

    public static bool IsRope = false;

    GameObject tempObject;

    void Start()
    {
        // blur effect
        motionBlurEffect.enabled = false;

        // Is Rope Created only once per object
        RopeController.isRopeCreated = false;

        // Masks all other objects
        ropableMask = LayerMask.GetMask("RopeArea");

        // Line Reference
        line = GetComponent<LineRenderer>();
        // The line stays hidden until SetLine enables it for a rope.
        line.enabled = false;

        // Find Player
        lineStartPoint = GameObject.FindGameObjectWithTag("RopePoint").GetComponent<Transform>();
    }

    void OnEnable()
    {
        // Looked up again on each enable, so the start point is found after the object is
        // re-enabled.
        lineStartPoint = GameObject.FindGameObjectWithTag("RopePoint").GetComponent<Transform>();
    }

    void Update()
    {
        // Viewport point (0.5, 0.7) is centred horizontally and 70% up the screen; the ray is cast
        // up to 200 units.
        Ray ray = gameObject.GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5F, 0.7F, 0));
        RaycastHit hit;

        float rayPositionX = transform.position.x;
        rayPositionX += 0.6f;

        float rayPositionY = transform.position.y;
        rayPositionY += 2f;

        if (Physics.Raycast(ray, out hit, 200, ropableMask))
        {
            // Ignore if Tag is IgnoreRay
            if(hit.transform.gameObject.tag == "IgnoreRay")
            {
                // An IgnoreRay hit returns early, which also skips the flight line update below
                // for that frame.
                return;
            }

            // Draws Green Line Preview
            Debug.DrawRay(lineStartPoint.position, hit.point - lineStartPoint.position, Color.green);

            // Rope Hit to building
            if (PlayerInputCtrl.isRope && RopeController.isRopeCreated == false && hit.collider.tag == "Building")
            {
                // Sets Destination to the Player
                SetDestination(hit.point);

                // Set Line for direction
                SetLine(hit.point);

                // Instantiate Hit Point
                tempObject = Instantiate(hitPointObj, hit.point, Quaternion.identity) as GameObject;
                tempObject.name = "Rope Hit Point";
                

                // To move to hook position
                PlayerCtrl.targetPosition = ropeTarget;
                // targetPosition copies ropeTarget, which SetDestination filled just above. Moving these
                // lines before that call would send the player to a stale point.
                PlayerCtrl.targetTransform = hit.transform;

                // Calling of PlayerFly method at PlayerControllerScript
                GameObject _flyer = GameObject.Find("Fighter Player");
                // The player is found by its exact object name; if it is absent, only a log line
                // is written, and the rope is still marked as created.
                if (_flyer)
                {
                    _flyer.GetComponent<NavMeshAgent>().enabled = false;
                    _flyer.GetComponent<PlayerCtrl>().StartFlying();
                }
                else
                {
                	Debug.Log("Player not founded.... at rope draw call...");
                }

                FindObjectOfType<PlayerInputCtrl>().playerUIController.SetActive(false);

                // blur effect
                motionBlurEffect.enabled = true;
                motionBlurEffect.blurAmount = 0.6f;

                // Rope Created True
                RopeController.isRopeCreated = true;

                // Set State to live dragon
                SetState();
            }
        }
		else
		{
			// If nothing on RopeArea is hit within 200 units, the input request is cleared, so a
			// rope press only works while the ray already aims at a valid surface.
			PlayerInputCtrl.isRope = false;
		}
		
		if(IsFly)
		{
			// While flying, the line's start follows the RopePoint every frame, while its end
			// stays at the hit point.
			Flying(lineStartPoint.position);
		}
    }

    /// <summary>
    /// After half a second, marks the rope as created and sets the flying state, the same two steps
    /// Update performs at once.
    /// </summary>
    IEnumerator SetRopeValue()
    {
        yield return new WaitForSeconds(0.5f);

        RopeController.isRopeCreated = true;
        SetState();

        StopCoroutine(SetRopeValue());
    }

    /// <summary>
    /// Creates a temporary two-point line object using lineMat, destroyed after duration seconds
    /// (0.05 by default).
    /// </summary>
    void DrawLines(Vector3 sPosition, Vector3 ePosition, Color color, float duration = 0.05f)
    {
        GameObject line = new GameObject();
        line.transform.position = sPosition;
        line.AddComponent<LineRenderer>();
        LineRenderer lr = line.GetComponent<LineRenderer>();
        lr.material = lineMat;
        lr.SetWidth(0.05f, 0.05f);
        lr.SetPosition(0, sPosition);
        lr.SetPosition(1, ePosition);

        Destroy(line, duration);
    }

    void SetLine(Vector3 endPos)
    {
        IsFly = true;
        line.enabled = true;
        // Only the end point is set here; Flying sets point 0 from the start transform each frame.
        line.SetPosition(1, endPos);
    }

    void Flying(Vector3 startPos)
    {
        line.SetPosition(0, startPos);
    }

    public void EndFlying()
    {
        IsFly = false;

        gameObject.GetComponent<LineRenderer>().enabled = false;
        if (line)
        {
            line.enabled = false;
        }
    }

    public void SetDestination(Vector3 destination)
    {
        ropeTarget.x = destination.x;
        // The target is 1.5 units below the hit, so a hit at y 10 sends the player to y 8.5; a
        // marker object is also spawned there.
        ropeTarget.y = destination.y - 1.5f;
        ropeTarget.z = destination.z;
        Instantiate(hitPointObj, ropeTarget, Quaternion.identity);
        
    }

    // Sets State to live dragon
    void SetState()
    {
        // Every FlyingManager found is switched; with none, only a log line is written.
        FlyingManager[] flyingManager = FindObjectsOfType<FlyingManager>();

        if (flyingManager.Length > 0)
        {
            foreach (FlyingManager fly in flyingManager)
            {
                fly.SetState(State.Flying);
            }
        }
        else
        {
            Debug.Log("Flying Manager Null reference");
        }  
    }

}
