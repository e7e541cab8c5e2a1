// Stand-in for AspectUtility, the community camera script that letterboxes the camera to a fixed
// aspect ratio. Nothing is drawn here, so there is no viewport to fit and DoSet does nothing.
using UnityEngine;

public class AspectUtility : MonoBehaviour {
    public void DoSet() { }
}
