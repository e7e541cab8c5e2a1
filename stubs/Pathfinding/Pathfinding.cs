// Stand-in for the A* Pathfinding Project: no graph and no path search. AIPath walks its
// transform straight toward the destination, in the XY plane (a 2D game), at maxSpeed on the
// engine's scaled time; RVOController only keeps `locked`, which holds the agent in place.
using System;
using UnityEngine;

namespace Pathfinding {
    /// <summary>Tags a component kind of which an object should hold only one (editor hint).</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class UniqueComponentAttribute : Attribute {
        public string tag;
    }

    public abstract class VersionedMonoBehaviour : MonoBehaviour {
        protected virtual void Awake() { }
    }

    public interface IAstarAI {
        Vector3 destination { get; set; }
        Action onSearchPath { get; set; }
        bool pathPending { get; }
        bool reachedEndOfPath { get; }
        void SearchPath();
    }

    public class AIPath : VersionedMonoBehaviour, IAstarAI {
        public float maxSpeed = 5f;
        public float radius = 0.5f;
        public bool canMove = true;
        /// <summary>Within this distance of the destination the end of the path counts as reached.</summary>
        public float endReachedDistance = 0.2f;
        /// <summary>Seconds between the automatic path requests, as the real component repaths.</summary>
        public float repathRate = 0.5f;

        public Vector3 destination { get; set; } = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        public Action onSearchPath { get; set; }
        public bool pathPending { get; private set; }
        public Vector3 velocity { get; private set; }
        public bool reachedEndOfPath => HasDestination && Flat(destination - transform.position).magnitude <= endReachedDistance;

        float lastRepath = float.NegativeInfinity;
        bool HasDestination => !float.IsInfinity(destination.x) && !float.IsInfinity(destination.y);
        static Vector2 Flat(Vector3 v) => new Vector2(v.x, v.y);

        /// <summary>Asks for a path: the listeners set the destination first; the "path" is ready on the next Update.</summary>
        public void SearchPath() {
            lastRepath = Time.time;
            onSearchPath?.Invoke();
            pathPending = true;
        }

        void Start() { SearchPath(); }

        void Update() {
            if (Time.time - lastRepath >= repathRate) SearchPath();
            else pathPending = false;
            velocity = Vector3.zero;
            var rvo = GetComponent<RVO.RVOController>();
            if (!canMove || !HasDestination || (rvo != null && rvo.locked)) return;
            Vector2 toGo = Flat(destination - transform.position);
            float dist = toGo.magnitude;
            if (dist <= endReachedDistance) return;
            Vector2 dir = toGo / dist;
            velocity = new Vector3(dir.x, dir.y, 0) * maxSpeed;
            float step = Mathf.Min(maxSpeed * Time.deltaTime, dist);
            transform.position = transform.position + new Vector3(dir.x, dir.y, 0) * step;
        }
    }
}

namespace Pathfinding.RVO {
    /// <summary>Local avoidance is not simulated; a locked agent is not moved by its AIPath.</summary>
    public class RVOController : VersionedMonoBehaviour {
        public bool locked;
    }
}
