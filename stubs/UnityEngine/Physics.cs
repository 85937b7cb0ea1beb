// Stand-in for the Unity engine: plain physics, navigation and animation. Rays test sphere
// colliders only, agents walk in straight lines on flat ground at y = 0, and a triggered
// animation state lasts one second.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest sphere hit within maxDistance; a collider holding the origin is left out.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (GameObject go in Engine.Objects)
            {
                SphereCollider sphere = go.GetComponent<SphereCollider>();
                if (sphere == null || !go.activeInHierarchy)
                    continue;
                Vector3 oc = origin - go.transform.position;
                float c = oc.sqrMagnitude - sphere.radius * sphere.radius;
                float b = Vector3.Dot(oc, d);
                if (c <= 0f || b * b - c < 0f)
                    continue;
                float t = -b - (float)System.Math.Sqrt(b * b - c);
                if (t >= 0f && t <= maxDistance && t < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = sphere, distance = t };
            }
            return hitInfo.collider != null;
        }
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force / mass * (mode == ForceMode.Impulse ? 1f : Time.deltaTime);
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;

        public bool IsName(string name)
        {
            return state == name;
        }
    }

    public class Animator : MonoBehaviour
    {
        const string BaseState = "Base";
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        string state = BaseState;
        float stateTime;

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public void SetTrigger(string name)
        {
            // A trigger switches straight to a state named after it, whereas in Unity a trigger is
            // a parameter that only fires transitions defined in the controller.
            state = name;
            stateTime = 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored; the single state is returned for any layer.
            return new AnimatorStateInfo { state = state, normalizedTime = stateTime };
        }

        void Update()
        {
            if (state == BaseState)
                return;
            stateTime += Time.deltaTime;
            if (stateTime >= 1f)
                state = BaseState;
        }
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        /// <summary>The ground is flat and walkable everywhere at y = 0.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
            return System.Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public float acceleration = 8f;
        public Vector3 velocity;
        bool stopped;
        bool hasDestination;
        Vector3 target;

        public Vector3 destination { get { return hasDestination ? target : transform.position; } }

        public float remainingDistance { get { return Vector3.Distance(transform.position, destination); } }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasDestination = true;
            return true;
        }

        public void Stop()
        {
            stopped = true;
        }

        public void Resume()
        {
            stopped = false;
        }

        void Update()
        {
            if (stopped || speed <= 0f)
                return;
            Vector3 to = destination - transform.position;
            float step = speed * Time.deltaTime;
            // Velocity jumps straight to full speed and drops to zero on arrival; acceleration is
            // not used, unlike Unity's agent.
            velocity = to.magnitude <= step ? Vector3.zero : to.normalized * speed;
            transform.position = to.magnitude <= step ? destination : transform.position + to.normalized * step;
        }
    }
}
