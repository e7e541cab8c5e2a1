/*
 * Pooled floating text that shows a signed amount, fades out while rising one unit over one
 * second, then hides itself and hands itself back to its pool manager.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class GoldText : MonoBehaviour
{
    public GoldTextPoolManager myPoolManager;

    public Transform myTrf;
    public GameObject myObj;
    public TextMeshPro myTMPro;

    public void DisableObject()
    {
        myObj.SetActive(false);
        myPoolManager.PushObject(this);
    }
    public void TextUpAnimation(int AddValue)
    {
        myObj.SetActive(true);
        if(AddValue >0)
            myTMPro.text = "+" + AddValue.ToString();
        else
            myTMPro.text = AddValue.ToString();
        // The zero-length fade sets alpha back to full, so a reused instance starts visible before
        // the one-second fade to zero.
        myTMPro.DOFade(1, 0);
        myTMPro.DOFade(0, 1).SetEase(Ease.InQuad);
        myTrf.DOLocalMoveY(1, 1).SetRelative().SetEase(Ease.Linear).OnComplete(()=> {
            DisableObject();
        });
    }

}
