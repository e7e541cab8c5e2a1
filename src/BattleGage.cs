/*
 * Shows, hides and fills a progress gauge. GageSet tweens the bar's width to percent × 1170 over
 * 0.2 s, and on every tween update places the cursor at the bar's target end.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BattleGage : MonoBehaviour
{
    public GameObject myObj;
    public RectTransform myTrf;
    public RectTransform CompleteGageTrf;
    public RectTransform CursorTrf;
    public Text StageText;
    float lengthFullValue = 1170f;
    public void BattleGageOn()
    {
        myTrf.anchoredPosition = Vector2.zero;
        myObj.SetActive(true);
    }
    public void BattleGageDown()
    {
    }

    public void BattleGageOff()
    {
        myObj.SetActive(false);
    }
    public void GageSet(float percent)
    {
        CompleteGageTrf.DOSizeDelta(new Vector2(lengthFullValue * percent, 30),0.2f).SetEase(Ease.Linear).OnUpdate(()=> 
        {
            // Uses the final width, not the tweened one, so the cursor jumps straight to the
            // target end; percent 0.5 puts it at x 620.5.
            CursorTrf.anchoredPosition = new Vector2(35.5f + (lengthFullValue * percent), 855f);
        });
    }

}
