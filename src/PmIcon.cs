/*
 * A pooled marker placed at a hero's position and tinted with UpColor or DownColor by direction.
 * PushObject hides it and hands it back to its pool manager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PmIcon : MonoBehaviour
{
    public PmIconPoolManager pmIconPoolManager;
    public GameObject myObj;
    public RectTransform myTrf;
    public Image myImg;
    public Color UpColor;
    public Color DownColor;
    public void SetPmIcon(Transform targetHeroTrf, bool isUp)
    {
        myTrf.position = targetHeroTrf.position;
        if(isUp){
            myImg.color = UpColor;
        }
        else{
            myImg.color = DownColor;
        }
    }
    public void PushObject()
    {
        myObj.SetActive(false);
        pmIconPoolManager.PushObject(this);
    }
}
