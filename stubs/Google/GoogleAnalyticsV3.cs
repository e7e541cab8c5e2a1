// Stand-in for the Google Analytics (v3) Unity plugin: the component keeps the events that it is
// given in a list and sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
    /// <summary>The live tracker in the scene (set in Awake), or null when the scene has none.</summary>
    public static GoogleAnalyticsV3 instance;

    public readonly List<(string category, string action, string label, long value)> loggedEvents =
        new List<(string, string, string, long)>();

    void Awake() { instance = this; }
    void OnDestroy() { if (ReferenceEquals(instance, this)) instance = null; }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) {
        loggedEvents.Add((eventCategory, eventAction, eventLabel, value));
    }
}
