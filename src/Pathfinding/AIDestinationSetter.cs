using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// A simple class for controlling an agent's destination or track a target's transform.
	/// </summary>
	[UniqueComponent(tag = "ai.destination")]
	[HelpURL("http://arongranberg.com/astar/docs/class_pathfinding_1_1_a_i_destination_setter.php")]
	public class AIDestinationSetter : VersionedMonoBehaviour {
		/// <summary>The object that the AI should move to</summary>
		public Transform target;
		/// <summary>
		/// Found in OnEnable. If no IAstarAI is present, this component does nothing.
		/// </summary>
		IAstarAI ai;

		/// <summary>
		/// The component is re-fetched on every enable, and the handler is removed in OnDisable so
		/// it is not subscribed twice.
		/// </summary>
		void OnEnable () {
			ai = GetComponent<IAstarAI>();
			// Update the destination right before searching for a path as well.
			// This is enough in theory, but this script will also update the destination every
			// frame as the destination is used for debugging and may be used for other things by other
			// scripts as well. So it makes sense that it is up to date every frame.
			if (ai != null) ai.onSearchPath += Update;
		}

		void OnDisable () {
			if (ai != null) ai.onSearchPath -= Update;
		}

		/// <summary>Updates the AI's destination every frame</summary>
		void Update () {
			if (target != null && ai != null) ai.destination = target.position;
		}
	}
}
