using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Sets drag threshold from a physical distance so dragging feels the same across screen densities.
/// </summary>
public class EventSystemAdjuster : MonoBehaviour
{
    private const float inchToCm = 2.54f;

    [SerializeField] private EventSystem eventSystem;

    [SerializeField] private float dragThresholdCM = 0.5f;

    private void SetDragThreshold()
    {
        if (eventSystem != null)
        {
            // At 400 dpi and 0.5 cm this gives (int)(0.5 * 400 / 2.54) = 78 pixels. If dpi is
            // reported as 0, the threshold becomes 0.
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }

    private void Awake()
    {
        SetDragThreshold();
    }

}
