/*
 * Flips an image in and out by rotating it about its x axis, 0 degrees shown and 90 edge-on;
 * isActive skips a call that would repeat the current state.
 */
using DG.Tweening;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.UI;

public class SpImage : MonoBehaviour
{
    public RectTransform myRtrf;
    public Image myImg;
    public bool isActive;
    public void SetActive()
    {
        if (!isActive)
        {
            myRtrf.DORotate(Vector2.zero, 0.3f);
            isActive = true;
        }
    }

    public void SetDisactive()
    {
        if (isActive)
        {
            myRtrf.DORotate(Vector2.right * 90, 0.3f);
            isActive = false;
        }
    }


    [Button]
    public void DoCach()
    {
        myRtrf = GetComponent<RectTransform>();
        myImg = GetComponent<Image>();
    }
}
