/*
 * Shows a pooled floating number. DamageFontJump shows a white integer that hops sideways and
 * fades; HealingFontAni shows a green one that rises one unit and fades. Each tween's completion
 * returns the object to its DamageFontPoolManager.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class DamageFont : MonoBehaviour
{
    public DamageFontPoolManager myPoolManager;

    public GameObject myObj;
    public Transform myTrf;
    public TextMeshPro myTmPro;

    float X = 1;
    float Y = 1;
    
    float JumpTime= 0.5f;

    public void DamageFontJump(float DamageValue, bool isLeft)
    {
        myObj.SetActive(true);
        myTmPro.color = Color.white;
        // Floors the value but shows 1 for anything strictly between 0 and 1; 0.4 shows 1, 2.9
        // shows 2 and 0 shows 0.
        int tmp = Mathf.FloorToInt(DamageValue);
        if (DamageValue < 1 && DamageValue > 0)
        {
            tmp = 1;
        }
        myTmPro.text = tmp.ToString();

        Vector3 tmpVector3;
        if (isLeft)
        {
            tmpVector3 = Vector3.left * X;
        }
        else
        {
            tmpVector3 = Vector3.right * X;
        }
         
        // The fade waits 0.25 s, then fades over 0.25 s, so it ends together with the 0.5 s jump.
        myTmPro.DOFade(0, JumpTime / 2).SetDelay(JumpTime / 2).SetEase(Ease.InQuad);
        myTrf.DOJump(tmpVector3, Y, 1, JumpTime).SetRelative().OnComplete(() => {

            DisableObject();
        }
        );

    }
    public void HealingFontAni(float DamageValue)
    {
        myObj.SetActive(true);
        myTmPro.color = Color.green;
        // Casting truncates, and any result below 1, including zero or negatives, is shown as 1.
        int tmp = (int)DamageValue;
        if (tmp < 1)
        {
            tmp = 1;
        }
        myTmPro.text = tmp.ToString();

        myTmPro.DOFade(0, 1).SetEase(Ease.InQuad);
         
        myTrf.DOMoveY(1, 1).SetEase(Ease.Linear).SetRelative().OnComplete(() => {

            DisableObject();
        }
        );

    }
    public void DisableObject()
    {
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
}
