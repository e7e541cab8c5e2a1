/*
 * Loops a star image through scale-in and scale-out tweens, and jumps it to a random spot in a
 * ring around its anchor before each cycle.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class TwinkleStar : MonoBehaviour
{
    public Image myImage;
    public RectTransform myTrf;
    public Vector3 originPosition;
    private bool isOriginPosition;

    /// <summary>
    /// Inspector button that caches the Image and the RectTransform and records the current
    /// anchored position.
    /// </summary>
    [Button]
    private void ScanPosition()
    {
        myImage = GetComponent<Image>();
        myTrf = GetComponent<RectTransform>();
        originPosition = myTrf.anchoredPosition;
    }

    public void twinkleStart(float invokeTime)
    {
        isOriginPosition = false;
        myTrf.localScale = Vector2.zero;
        // Killing the transform's tweens first stops a restart from running two loops at once.
        myTrf.DOKill();
        DoTwinkle();
    }

    private void DoTwinkle()
    {
        Vector2 randomVec2 = Random.insideUnitCircle;

        // The vector's length r lies between 0 and 1, so the distance from the anchor is 215 +
        // 200r; for example, r = 0.5 gives 315.
        myTrf.anchoredPosition = randomVec2.normalized * 215 + randomVec2 * 200;
        myTrf.DOScale(1, 0.3f).SetDelay(Random.Range(0f, 0.2f)).OnComplete(() =>
        {
            myTrf.DOScale(0, 0.3f).SetEase(Ease.InQuad).OnComplete(() =>
            {
                // Calling DoTwinkle from the shrink callback repeats the cycle until the tweens
                // are killed.
                DoTwinkle();
            });
        });
    }
}
