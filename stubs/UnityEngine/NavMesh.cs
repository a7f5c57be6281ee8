// Stand-in for the Unity engine's NavMesh: open flat ground, where an agent walks straight to its destination.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathInvalid, PathComplete }

    public class NavMeshPath
    {
        public NavMeshPathStatus status;
    }

    public struct NavMeshHit { }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120;
        public float acceleration = 8;
        public Vector3 velocity;
        Vector3? destination;
        bool stopped;

        public bool isOnNavMesh { get { return enabled; } }
        public float remainingDistance { get { return destination == null ? 0 : Vector3.Distance(transform.position, destination.Value); } }
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public void Stop() { stopped = true; }
        public void Resume() { stopped = false; }
        public void ResetPath() { destination = null; }
        /// <summary>
        /// Here every path is complete and Raycast never hits, unlike Unity, where the NavMesh can
        /// block both.
        /// </summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { path.status = NavMeshPathStatus.PathComplete; return true; }
        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit) { hit = new NavMeshHit(); return false; }

        // one frame's walk, called by the Engine
        internal void Move(float dt)
        {
            velocity = Vector3.zero;
            if (!enabled || destination == null || stopped)
                return;
            Vector3 way = destination.Value - transform.position;
            if (way.magnitude <= speed * dt)
            {
                transform.position = destination.Value;
                return;
            }
            // Full speed from the first frame, ignoring acceleration, unlike Unity's agent.
            velocity = way / way.magnitude * speed;
            transform.position += velocity * dt;
            if (angularSpeed > 0)
                transform.rotation = Quaternion.LookRotation(way);
        }
    }
}
