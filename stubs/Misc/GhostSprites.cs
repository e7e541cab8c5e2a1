// Stand-in for GhostSprites, a third-party sprite afterimage-trail effect. Nothing is drawn here:
// the trail keeps its settings, and its ghost list holds only the sprite itself (one entry), which
// is what a trail reads as once its ghosts have faded.
using System.Collections.Generic;
using UnityEngine;

public class GhostSprites : MonoBehaviour {
    /// <summary>How many ghosts the trail would draw behind the sprite.</summary>
    public int trailSize;
    public List<GameObject> ghostList = new List<GameObject>();

    /// <summary>Ends the trail: the ghosts go at once and only the sprite itself is left.</summary>
    public void DoKill() {
        ghostList.Clear();
        ghostList.Add(gameObject);
    }
}
