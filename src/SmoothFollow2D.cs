/*
 * Eases this object toward a target plus offsets on each call; the step scales with
 * Time.deltaTime, so it is meant to be called every frame.
 */
using UnityEngine;

public class SmoothFollow2D : MonoBehaviour {
    public Transform myTrf;
    public float m_XOffset = 0.0f;
    public float m_YOffset = 0.0f;

    public float m_DampTime = 10.0f;   // 따라가는 속도
    private float margin = 0.1f;

    /// <summary>
    /// Follows on x only, pins y at 100 and keeps z; within margin the lerp is skipped, so x lands
    /// exactly on the target.
    /// </summary>
    public void DoFollow(Transform target)
    {
        float tempX;
        tempX = target.position.x + m_XOffset;
        if (Mathf.Abs(myTrf.position.x - tempX) > margin)
        {
            // The fraction is deltaTime / m_DampTime: at 0.02 s and 10 it covers 0.2% of the gap,
            // so a larger m_DampTime follows more slowly.
            tempX = Mathf.Lerp(myTrf.position.x, tempX, 1 / m_DampTime * Time.deltaTime);
        }
        myTrf.position = new Vector3(tempX, 100, myTrf.position.z);
    }
    public void DoFollowPosition(Vector3 target)
    {
        float tempX = target.x + m_XOffset;
        float tempY = target.y + m_YOffset;
        // only update x pos if needed
        if (Mathf.Abs(transform.position.x - tempX) > margin)
        {
            tempX = Mathf.Lerp(transform.position.x, tempX, 1 / m_DampTime * Time.deltaTime);
        }

        // only lerp y pos if needed
        if (Mathf.Abs(transform.position.y - tempY) > margin)
        {
            tempY = Mathf.Lerp(transform.position.y, tempY, 1 / m_DampTime * Time.deltaTime);
        }
        myTrf.position = new Vector3(tempX, tempY, transform.position.z);
    }
}
