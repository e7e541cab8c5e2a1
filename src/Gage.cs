/*
 * Shows a ratio of current to full value by scaling a bar transform along x, and shows or hides
 * the whole gauge object.
 */
using UnityEngine;

public class Gage : MonoBehaviour
{
    public Transform GageTrf;
    private Vector3 defaultV3 = new Vector3(0, 1, 1);

    public void OnGage()
    {
        gameObject.SetActive(true);
    }
    public void OffGage()
    {
        gameObject.SetActive(false);
    }
    public void SetGage(float nowValue, float fullValue)
    {
        // Only x carries the ratio while y and z stay at 1, e.g. 30 of 60 gives a scale of (0.5,
        // 1, 1).
        GageTrf.localScale = Vector3.right * (nowValue / fullValue) + defaultV3;
    }
}
