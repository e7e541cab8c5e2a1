/*
 * Two serializable helpers switch a UI element between an on look and an off look: one swaps an
 * Image's sprite, the other a Text's color. StatChangeButton's Unity callbacks have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct SpriteX2Iamge1
{
    public Image myRen;
    public Sprite onSprite;
    public Sprite offSprite;

    public void SetOn()
    {
        myRen.sprite = onSprite;
    }
    public void SetOff()
    {
        myRen.sprite = offSprite;
    }
}
[System.Serializable]
public struct ColorX2Text1
{
    public Text myText;
    public Color onColor;
    public Color offColor;
    public void SetOn()
    {
        myText.color = onColor;
    }
    public void SetOff()
    {
        myText.color = offColor;
    }

}

public class StatChangeButton : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
