/*
 * Makes a UI star pop up at random spots inside a panel. twinkleStart hides it and schedules the
 * first twinkle. Each twinkle moves the star, scales it up then down and chains into the next, so
 * it loops with no end.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TwinkleStar2 : MonoBehaviour
{
    public ParticlesInPanel particlesInPanel;
    public Image myImage;
    public RectTransform myTrf;
    public Vector3 originPosition;
    bool isOriginPosition;

    public void twinkleStart(float invokeTime)
    {
        isOriginPosition = false;
        myTrf.localScale = Vector2.zero;
        // Running tweens and a pending invoke are dropped, so a restart never runs two chains at
        // once.
        myTrf.DOKill();
        CancelInvoke("DoTwinkle");
        Invoke("DoTwinkle", invokeTime);
    }
    void DoTwinkle()
    {
        // A panel 400 wide with a star 40 wide gives (400 - 20) / 2 = 190, so x is drawn from -190
        // to 190.
        var searchrange_x = (particlesInPanel.myTrf.sizeDelta.x - myTrf.sizeDelta.x / 2) / 2;
        // The y range does the same with the panel and star heights.
        var searchrange_y = (particlesInPanel.myTrf.sizeDelta.y - myTrf.sizeDelta.y / 2) / 2;

        myTrf.anchoredPosition = new Vector2(UnityEngine.Random.Range(-searchrange_x, searchrange_x), UnityEngine.Random.Range(-searchrange_y, searchrange_y));
        // The shrink's OnComplete calls DoTwinkle again, which keeps the loop going.
        myTrf.DOScale(1f, 0.3f).SetDelay(0.2f).OnComplete(() => { myTrf.DOScale(0f, 0.3f).SetEase(Ease.InQuad).OnComplete(DoTwinkle); });
    }
}
