// Stand-in for the Unity engine's built-in components: plain values and rays against box colliders (no physics
// simulation), nothing rendered or heard.
using System.Collections.Generic;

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

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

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
        // The active box colliders' bounds, taken once a frame, as the engine syncs its physics world
        static BoxCollider[] boxes;
        static long boundsFrame;
        static readonly List<(BoxCollider box, Vector3 min, Vector3 max)> bounds = new List<(BoxCollider, Vector3, Vector3)>();

        // The ray against the active box colliders, each an axis-aligned box (center and size) at its object's
        // position: the nearest hit within maxDistance. A collider that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            if (boxes != Engine.Boxes() || boundsFrame != Engine.frame)
            {
                boxes = Engine.Boxes();
                boundsFrame = Engine.frame;
                bounds.Clear();
                foreach (var box in boxes)
                {
                    if (box.destroyed || !box.gameObject.activeInHierarchy) continue;
                    Vector3 min = box.transform.position + box.center - box.size / 2;
                    bounds.Add((box, min, min + box.size));
                }
            }
            hitInfo = default(RaycastHit);
            direction = direction.normalized;
            foreach (var b in bounds)
            {
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                Slab(origin.x, direction.x, b.min.x, b.max.x, ref enter, ref exit);
                Slab(origin.y, direction.y, b.min.y, b.max.y, ref enter, ref exit);
                Slab(origin.z, direction.z, b.min.z, b.max.z, ref enter, ref exit);
                if (enter > 0 && enter <= exit && enter <= maxDistance && (hitInfo.collider == null || enter < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = b.box, distance = enter };
            }
            return hitInfo.collider != null;
        }

        // Narrows [enter, exit], the stretch of the ray inside the box, by one axis
        static void Slab(float o, float d, float lo, float hi, ref float enter, ref float exit)
        {
            if (d == 0) { if (o < lo || o > hi) exit = float.NegativeInfinity; return; }
            float a = (lo - o) / d, b = (hi - o) / d;
            enter = System.Math.Max(enter, System.Math.Min(a, b));
            exit = System.Math.Min(exit, System.Math.Max(a, b));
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
