/*
 * Plays a door transition over the screen. Closing snaps the doors to 0, slides them to -1169 and
 * 1188 in 0.3 s, then plays sound and particles, shakes for 0.3 s and fades the light in over 0.5
 * s, 1.1 s in all, which WaitTime returns. Opening starts from the closed positions, slides both
 * doors back to 0 in the 0.3 s that WaitTime2 returns, and hides the panel at the end.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DoorPanel : MonoBehaviour {
    public Animator DoorParticleAnimator;
    public RectTransform doorPanelTrf;
    public Image Light;
    public RectTransform UpDoor;
    public RectTransform DownDoor;

    public OneShotSound DoorCloseSound;
    public OneShotSound DoorOpenSound;

    float DoorCloseTime = 0.3f;
    float ShakeTime = 0.3f;
    float FadeTime = 0.5f;


    public void DoorCloseAnimation() {
        doorPanelTrf.gameObject.SetActive(true);
        UpDoor.anchoredPosition = Vector2.zero;
        DownDoor.anchoredPosition = Vector2.zero;
        var temColor = Color.white;
        temColor.a = 0;
        Light.color = temColor;

        UpDoor.DOAnchorPosY(-1169, DoorCloseTime, false).SetEase(Ease.InQuad);
        // The follow-up chain hangs on the lower door only; both doors share DoorCloseTime, so
        // they finish together.
        DownDoor.DOAnchorPosY(1188, DoorCloseTime, false).SetEase(Ease.InQuad).OnComplete(() => {
            DoorCloseSound.Play();
            DoorParticleAnimator.Play("DoorParticle");
            doorPanelTrf.DOShakePosition(ShakeTime, 32, 60, 90, false, true).OnComplete(() => {
                Light.DOFade(1, FadeTime).SetEase(Ease.Linear);
            });
        });
    }

    public void DoorOpenAnimation() {
        doorPanelTrf.gameObject.SetActive(true);
        UpDoor.anchoredPosition = Vector2.up * -1169;
        DownDoor.anchoredPosition = Vector2.up * 1188;
        // Stops a light fade still running from the closing sequence, so it cannot raise the alpha
        // again after the reset below.
        Light.DOKill();
        var temColor = Color.white;
        temColor.a = 0;
        Light.color = temColor;

        DoorOpenSound.Play();
        UpDoor.DOAnchorPosY(0 , DoorCloseTime, false).SetEase(Ease.OutQuad);
        DownDoor.DOAnchorPosY(0, DoorCloseTime, false).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            doorPanelTrf.gameObject.SetActive(false);
        });
    }

    public float WaitTime() {
        return DoorCloseTime + ShakeTime + FadeTime;
    }

    public float WaitTime2() {
        return DoorCloseTime;
    }
}
