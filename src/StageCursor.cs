using UnityEngine;

public class StageCursor : MonoBehaviour
{
    public Transform myTrf;

    /// <summary>
    /// Places the cursor 64 units above the given stage icon.
    /// </summary>
    public void CursorOn(Transform TargetStageIcon)
    {
        myTrf.position = TargetStageIcon.position + Vector3.up * 64;
    }
}
