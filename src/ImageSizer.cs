/*
 * Plays the coin sound and pulses the scale up to 1.2 over 0.3 s, then back to 1.
 */
using DG.Tweening;
using UnityEngine;

public class ImageSizer : MonoBehaviour
{
    public RectTransform myTrf;
    public void SizeUp()
    {
        Singleton<SoundManager>.GetInstance.coinInputSound.Play();
        myTrf.DOScale(1.2f, 0.3f).OnComplete(() => {
            myTrf.DOScale(1f, 0.3f);
        });
    }
}
