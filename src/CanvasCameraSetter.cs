/*
 * On Awake, also in edit mode, binds the Canvas to the main camera and sets each listed scaler to
 * match height when the screen is at least as wide as 9:16. It then calls DoSet on the aspect
 * helper.
 */
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
[RequireComponent(typeof (Canvas))]
public class CanvasCameraSetter : MonoBehaviour
{
    public Camera mainCam;
    public CanvasScaler[] myCanvasScalers;
    public AspectUtility myAspectUnitlity;
    private void Awake()
    {
        mainCam = Camera.main;
        GetComponent<Canvas>().worldCamera = mainCam;
        for (int i = 0; i < myCanvasScalers.Length; i++)
        {
            CanvasSetting(myCanvasScalers[i]);
        }
        myAspectUnitlity.DoSet();
    }
    private void CanvasSetting(CanvasScaler TargetScaler)
    {
        float MyRatio = ((float)Camera.main.pixelWidth) / ((float)Camera.main.pixelHeight);
        // For 1080×1920 the ratio is exactly 0.5625, so the scaler matches height; a narrower
        // 1080×2340 (about 0.46) keeps its existing setting.
        if (MyRatio >= 0.5625f)
        {
            TargetScaler.matchWidthOrHeight = 1.0f;
        }
    }
    
}
