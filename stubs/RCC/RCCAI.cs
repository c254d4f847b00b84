// Stand-in for the car package's AI driver and waypoint path: drives straight from waypoint to waypoint.
using System.Collections.Generic;
using UnityEngine;

public class RCCAIWaypointsContainer : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();
}

public class RCCAICarController : MonoBehaviour
{
    public int currentWaypoint;
    public RCCAIWaypointsContainer waypointsContainer;
    public float maximumSpeed = 10f;
    public float nextWaypointDistance = 2f;

    public void setPath(RCCAIWaypointsContainer container, int index)
    {
        waypointsContainer = container;
        currentWaypoint = index;
    }

    void Update()
    {
        if (waypointsContainer == null || waypointsContainer.waypoints == null)
            return;
        List<Transform> points = waypointsContainer.waypoints;
        int count = points.Count;
        if (count == 0)
            return;
        currentWaypoint = ((currentWaypoint % count) + count) % count;
        Transform target = points[currentWaypoint];
        if (target == null)
            return;

        Vector3 goal = target.position;
        Vector3 direction = goal - transform.position;
        if (direction.magnitude > 0.0001f)
            transform.rotation = Quaternion.LookRotation(direction);
        // The transform is moved and turned directly with no car physics, unlike the package's AI,
        // which drives the car through its controller.
        transform.position = Vector3.MoveTowards(transform.position, goal, maximumSpeed * Time.deltaTime);

        if (Vector3.Distance(transform.position, goal) < nextWaypointDistance)
            currentWaypoint = (currentWaypoint + 1) % count;
    }
}
