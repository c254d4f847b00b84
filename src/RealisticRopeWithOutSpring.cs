/*
 * Simulates a rope as a list of point sections using Verlet integration and draws it with a
 * LineRenderer. DrawAndDisplayRope sets the anchor and the hanging transform and appends the
 * sections. FixedUpdate then moves each section after the first by its last step plus gravity, and
 * pulls neighbours back toward 0.5 units apart over 20 passes. Update copies the positions to the
 * line and moves the hanging transform to the second-to-last section.
 */
using UnityEngine;

public class RealisticRopeWithOutSpring : MonoBehaviour {

    public struct RopeSection
    {
        /// <summary>
        /// Velocity is implicit: it is pos minus oldPos from the previous step.
        /// </summary>
        public Vector3 pos, oldPos;

        public static readonly RopeSection zero = new RopeSection(Vector3.zero);

        /// <summary>
        /// A new section starts at rest, because pos and oldPos are equal.
        /// </summary>
        public RopeSection(Vector3 pos)
        {
            this.pos = pos;
            this.oldPos = pos;
        } 
    }

    public Vector3 RopeIsConnectTo;
    public Transform RopeisHangedFrom;
    public bool IsDrawRealisticRope;
    LineRenderer lineRenderer;
    System.Collections.Generic.List<RopeSection> allRopeSections = new System.Collections.Generic.List<RopeSection>();

    /// <summary>
    /// The target gap between neighbours; DrawAndDisplayRope also spaces new sections by this much
    /// along -z.
    /// </summary>
    float ropeSectionLength = 0.5f;

    void Start () 
    {
        lineRenderer = GetComponent<LineRenderer>();
    }

    /// <summary>
    /// Update draws only while IsDrawRealisticRope is set, and reads the section at Count - 2, so
    /// DrawAndDisplayRope must have added at least two sections, or the list access throws.
    /// </summary>
    void Update () 
    {
        if (!IsDrawRealisticRope)
            return;

        // Draw and Display rope
        DisplayRope();

        // Rope hooked to machine
        RopeisHangedFrom.position = allRopeSections[allRopeSections.Count - 2].pos;
        RopeisHangedFrom.LookAt(allRopeSections[allRopeSections.Count - 2].pos);

        // Rope True or False
        if(IsDrawRealisticRope)
        {
            // Draws Rope
            DisplayRope();

            // Rope hooked to machine
            RopeisHangedFrom.position = allRopeSections[allRopeSections.Count - 2].pos;
            RopeisHangedFrom.LookAt(allRopeSections[allRopeSections.Count - 2].pos);
        }
    }

    public void DrawAndDisplayRope(bool IsRope, float ropeLength, Vector3 to, Transform from)
    {
        Debug.Log("Draw and Display Rope...");

        // Is Draw Realistic Rope Call
        IsDrawRealisticRope = IsRope;

        // Assigning Rope IsConnectTo
        RopeIsConnectTo = to;

        // Assigning Rope IsHangedFrom
        RopeisHangedFrom = from;

        // The length is truncated to a whole number of sections, so 3.7 gives three sections
        // spanning 1 unit.
        int currentRopeLength = (int)ropeLength;
        
        Vector3 ropeStartPoint = RopeIsConnectTo;

        for (int i = 0; i < currentRopeLength; i++)
        {
            // Sections are appended, so a second call adds to the existing list rather than
            // replacing it.
            allRopeSections.Add(new RopeSection(ropeStartPoint));
            ropeStartPoint.z -= ropeSectionLength;
        }
    }

    void FixedUpdate ()
    {
        // Update Rope Simulation
        if (allRopeSections.Count > 0)
            UpdateRopeSimulation();

        if(IsDrawRealisticRope)
        {
            Debug.Log("Rope True...");
        }
        else
        {
            Debug.Log("Rope False...");
        }
    }

    void UpdateRopeSimulation ()
    {
        // Gravity is added to the position as force times deltaTime, not squared, so with a 0.02 s
        // step each section drops 0.0562 units per step.
        Vector3 forceGravity = new Vector3(0f, -2.81f, 0f);
        float deltaTime = Time.fixedDeltaTime;

        // Section 0 is pinned to the anchor every step.
        RopeSection firstSection = allRopeSections[0];
        firstSection.pos = RopeIsConnectTo;
        allRopeSections[0] = firstSection;

        // The loop starts at 1, so the first section stays where it was just pinned.
        for (var i = 1; i < allRopeSections.Count; i++)
        {
            RopeSection currentSection = allRopeSections[i];

            Vector3 velocity = currentSection.pos - currentSection.oldPos;
            currentSection.oldPos = currentSection.pos;
            currentSection.pos += velocity;

            // Assigning Gravity Force
            currentSection.pos += (forceGravity* deltaTime);

            // Updating Current Position
            allRopeSections[i] = currentSection;
        }

        // Maximum Stretch
        for (var i = 0; i < 20; i++)
        {
            // Each pass only partly settles the chain, because correcting one pair moves a section
            // shared with the next pair; repeating spreads the correction along it.
            ImplementMaximumStrech();
        }
    }

    void ImplementMaximumStrech()
    {
        for (var i = 0; i < allRopeSections.Count - 1; i++)
        {
            RopeSection firstSection = allRopeSections[i];
            RopeSection secondSection = allRopeSections[i + 1];

            float distance = (firstSection.pos - secondSection.pos).magnitude;
            // Example: a distance of 0.8 gives a stretch of 0.3, and normalized points from the
            // second section toward the first, so adding v pulls them together.
            float stretchDistance = Mathf.Abs(distance - ropeSectionLength);
            Vector3 normalized = Vector3.zero;

            if (distance > ropeSectionLength)
            {
                normalized = (firstSection.pos - secondSection.pos).normalized;
            }
            else if (distance < ropeSectionLength)
            {
                normalized = (secondSection.pos - firstSection.pos).normalized;
            }
            else
            {
                continue;
            }
            Vector3 v = normalized * stretchDistance;

            // The pinned first section is never moved, so its neighbour takes the whole
            // correction; other pairs split it, 0.15 each in the 0.8 example.
            if (i != 0)
            {
                secondSection.pos += v * 0.5f;
                allRopeSections[i + 1] = secondSection;

                firstSection.pos -= v * 0.5f;
                allRopeSections[i] = firstSection;
            }
            else
            {
                secondSection.pos += v;
                allRopeSections[i + 1] = secondSection;
            }
        }
    }

    void DisplayRope ()
    {
        Debug.Log("Display Rope...");

        float lineWidth = 0.05f;
        lineRenderer.SetWidth(lineWidth, lineWidth);

        Vector3[] ropePositions = new Vector3[allRopeSections.Count];
        for (int i = 0; i < allRopeSections.Count; i++)
        {
            ropePositions[i] = allRopeSections[i].pos;
        }
        // The vertex count is reset on every call, so it follows any sections added later.
        lineRenderer.SetVertexCount(ropePositions.Length);
        Debug.Log("Vertex Count : " + ropePositions.Length);
        lineRenderer.SetPositions(ropePositions);
    }
}
