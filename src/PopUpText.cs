/*
 * Floating text taken from a pool. Each show call resets color and scale, fades the text out over
 * one second while moving it up, and then hands it back to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopUpText : MonoBehaviour
{
    public RectTransform myTrf;
    public Text myText;
    public PopUpTextPoolManager myPoolManager;
    public GameObject myObj;
    


    public void SetText(string stringValue)
    {
        myText.text = stringValue;
    }

    public void UpText(Vector2 StartPosition,string textData)
    {
        SetText(textData);
        myTrf.position = StartPosition;
        myObj.SetActive(true);
        myText.color = Color.white;
        myTrf.localScale = Vector3.one;
        myText.DOFade(0, 1.0f).SetEase(Ease.InQuad);
        // Rises 128 units relative to its start. Level-up text rises only 64.
        myTrf.DOAnchorPosY(128, 1.0f).SetRelative().SetEase(Ease.Linear).OnComplete(()=> {
            DisableObject();
            });
    }

    public void LevelUpText(Vector2 StartPosition,int LevelValue, bool isBonus = false)
    {
        if (isBonus)
        {
            // With a bonus, level 5 shows "Lv.5+1" above "LEVEL UP!".
            SetText($"Lv.{LevelValue}+1\nLEVEL UP!");
        }
        else
        {
            SetText($"Lv.{LevelValue}\nLEVEL UP!");
        }
        myTrf.position = StartPosition;
        myObj.SetActive(true);
        myText.color = Color.white;
        myTrf.localScale = Vector3.one;
        myText.DOFade(0, 1.0f).SetEase(Ease.InQuad);
        myTrf.DOAnchorPosY(64, 1.0f).SetRelative().SetEase(Ease.Linear).OnComplete(() => {
            DisableObject();
        });
    }

    /// <summary>
    /// Called when the rise tween completes. It pushes this instance back to the pool and then
    /// hides it.
    /// </summary>
    public void DisableObject()
    {
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
}
