/*
 * Swaps one Image between an on sprite and an off sprite; SetOnOffByBool routes a flag to SetOn or
 * SetOff and keeps no state.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnOffSwitch : MonoBehaviour
{
    public Image myImage;
    public Sprite OnSprite;
    public Sprite OffSprite;

    public void SetOnOffByBool(bool boolValue)
    {
        if (boolValue)
        {
            SetOn();
        }
        else
        {
            SetOff();
        }
    }
    public void SetOn()
    {
        myImage.sprite = OnSprite;
    }
    public void SetOff()
    {
        myImage.sprite = OffSprite;
    }
}
