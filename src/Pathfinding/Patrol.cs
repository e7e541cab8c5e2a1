using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// Extremely simple patrol behavior.
	/// Will continuously move to a list of points using an AIPath component.
	/// See: <see cref="Pathfinding.AIDestinationSetter"/>
	///
	/// [Open online documentation to see images]
	/// </summary>
	[UniqueComponent(tag = "ai.destination")]
	[HelpURL("http://arongranberg.com/astar/docs/class_pathfinding_1_1_patrol.php")]
	public class Patrol : VersionedMonoBehaviour {
		/// <summary>Patrol between these points, will continuously loop</summary>
		public Transform[] targets;

		/// <summary>Number of seconds to wait at each point</summary>
		public float delay = 0;

		/// <summary>Current target index</summary>
		int index;

		IAstarAI agent;

		/// <summary>
		/// Infinity means no wait is pending. Arriving at a point starts the delay only once.
		/// </summary>
		float switchTime = float.PositiveInfinity;

		protected override void Awake () {
			base.Awake();
			agent = GetComponent<IAstarAI>();
		}

		void Update () {
			if (targets.Length == 0) return;

			bool search = false;

			// Note: using reachedEndOfPath and pathPending instead of reachedDestination here because
			// if the destination cannot be reached by the agent, we don't want it to get stuck, we just want to get
			// as close as possible and then move on. reachedDestination will always be false if it can't reach the
			// exact destination, so reachedEndOfPath is better in this case.
			if (agent.reachedEndOfPath && !agent.pathPending && float.IsPositiveInfinity(switchTime)) {
				switchTime = Time.time + delay;
			}

			// A delay of 0 switches to the next point on the same frame the agent arrives.
			if (Time.time >= switchTime) {
				index++;
				search = true;
				switchTime = float.PositiveInfinity;
			}

			// Wraps the index so patrol loops. The destination is set every frame, but a new path
			// is requested only on a switch.
			index = index % targets.Length;
			agent.destination = targets[index].position;
			if (search) agent.SearchPath();
		}
	}
}
