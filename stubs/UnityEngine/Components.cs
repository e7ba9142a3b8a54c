// Stand-in for the Unity engine's built-in components: plain values, no physics world, nothing rendered or heard.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider { }

    // isGrounded is set by the physics engine; here by the host or a test.
    public class WheelCollider : Collider
    {
        public bool isGrounded { get; set; }
    }

    // Made by whoever plays the physics engine's part (the host or a test).
    public class Collision
    {
        GameObject other;
        public Vector3 relativeVelocity { get; set; }
        public Collider collider { get; set; }
        public GameObject gameObject { get { return other ?? (collider != null ? collider.gameObject : null); } set { other = value; } }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }

    public class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }   // nothing is heard: playing once Play is called
        public void Play() { isPlaying = true; }
    }

    public class ParticleSystem : Component
    {
        public int plays { get; private set; }   // nothing is rendered: plays are counted
        public void Play() { plays++; }
    }

    public class Camera : Behaviour { }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        // There is no physics world, so a ray never hits anything.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    // A plain planner: no navmesh, the path is the straight line to the destination.
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasTarget, stopped;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;

        public bool SetDestination(Vector3 destination) { target = destination; hasTarget = true; return true; }
        public void Stop() { stopped = true; }
        public void Resume() { stopped = false; }
        public bool FindClosestEdge(out NavMeshHit hit) { hit = default(NavMeshHit); return false; }

        public Vector3 desiredVelocity
        {
            get
            {
                if (stopped || !hasTarget) return Vector3.zero;
                var to = target - transform.position;
                return to.magnitude <= System.Math.Max(stoppingDistance, 0.1f) ? Vector3.zero : to.normalized * speed;
            }
        }

        void Update()
        {
            var v = desiredVelocity;
            if (v == Vector3.zero) return;
            if (updatePosition)
            {
                var to = target - transform.position;
                var step = v * Time.deltaTime;
                transform.position += step.magnitude >= to.magnitude ? to : step;
            }
            if (updateRotation) transform.rotation = Quaternion.LookRotation(v);
        }
    }
}
