using UnityEngine;

public class StageCursor : MonoBehaviour
{
    public Transform myTrf;

    /// <summary>
    /// The target is not used; the cursor moves up 64 units from wherever it is on every call.
    /// </summary>
    public void CursorOn(Transform TargetStageIcon)
    {
        myTrf.position += Vector3.up * 64;
    }
}
