// Stand-in for Unity's navigation (NavMeshAgent, NavMeshPath, NavMeshHit, NavMesh): the whole world is
// walkable and flat, so every path is the straight line to the destination, walked at the agent's own height.
namespace UnityEngine
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid
    }

    public class NavMeshPath
    {
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
        public Vector3[] corners = new Vector3[0];

        public NavMeshPath()
        {
        }

        internal void SetStraight(Vector3 from, Vector3 to)
        {
            status = NavMeshPathStatus.PathComplete;
            corners = new[] { from, to };
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
        public bool hit;
        public float distance;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // Every point is on the walkable world, so the sample is the point itself.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            hit.hit = true;
            hit.distance = 0f;
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // The area mask is ignored and the path always comes out complete, whereas Unity
            // searches the baked mesh and can fail or stop partway.
            path.SetStraight(sourcePosition, targetPosition);
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float acceleration = 8f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public Vector3 destination;
        public bool hasPath;
        public bool isStopped;
        public Vector3 velocity;

        public float remainingDistance
        {
            // The distance is measured flat and straight to the destination, whereas Unity
            // measures along the path's corners.
            get { return hasPath ? Flat(destination - transform.position).magnitude : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                return false;
            }
            destination = target;
            hasPath = true;
            return true;
        }

        public void Stop()
        {
            isStopped = true;
            velocity = Vector3.zero;
        }

        public void Resume()
        {
            isStopped = false;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.SetStraight(transform.position, targetPosition);
            return true;
        }

        // Walks straight toward the destination at speed, arriving exactly, and faces the way it walks.
        static Vector3 Flat(Vector3 v)
        {
            return new Vector3(v.x, 0f, v.z);
        }

        internal override void EngineUpdate()
        {
            if (!hasPath || isStopped)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 position = transform.position;
            Vector3 offset = Flat(destination - position);
            float distance = offset.magnitude;
            // The agent runs at full speed from the first frame and turns at once, because
            // acceleration, angularSpeed and stoppingDistance go unused here, unlike in Unity's
            // agent.
            float step = speed * Time.deltaTime;
            if (distance <= 0f || step <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 direction = offset / distance;
            transform.position = position + direction * Mathf.Min(step, distance);
            velocity = direction * speed;

            Vector3 flat = new Vector3(direction.x, 0f, direction.z);
            if (flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }
    }
}
