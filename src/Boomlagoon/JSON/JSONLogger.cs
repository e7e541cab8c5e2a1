/*
 * Forwards log and error messages to Unity's debug console.
 */
namespace Boomlagoon.JSON {
	using UnityEngine;

	internal static class JSONLogger {

		public static void Log(string str) { Debug.Log(str); }
		public static void Error(string str) { Debug.LogError(str); }
	}
}
