/*
 * Shows a hint overlay while the button is held. Once the player owns at least five heroes, the
 * per-frame check deactivates this object. Pointer down fades the background and text in. When
 * fully shown, the overlay fades out at once if the pointer was already released, or waits for
 * pointer up.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class RuneButtonLocker : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameObject Background;
    public Image BackgroundImg;
    public Text HeroText;
    bool isPressed = false;
    /// <summary>
    /// Set only when a fade-in completes. Pointer up fades out only when this is set; otherwise the
    /// fade-in completion starts the fade-out.
    /// </summary>
    bool isFull = false;
    void Update()
    {
        if (Singleton<DataManager>.GetInstance.myHaveHeroes.Count >= 5)
        {
            gameObject.SetActive(false);
        }
    }
    void DoFadeIn()
    {
        Background.SetActive(true);
        // Kills any running fade-out, so its completion cannot hide the background during the new
        // fade-in.
        BackgroundImg.DOKill();
        HeroText.DOKill();
        BackgroundImg.DOFade(1, 0.5f).SetEase(Ease.OutQuad);
        HeroText.DOFade(1, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            isFull = true;
            if (!isPressed)
            {
                DoFadeOut();
            }
        });
    }
    void DoFadeOut()
    {
        isFull = false;
        BackgroundImg.DOFade(0, 0.5f).SetEase(Ease.InQuad);
        HeroText.DOFade(0, 0.5f).SetEase(Ease.InQuad).OnComplete(() =>
        {
            Background.SetActive(false);
        }
        );
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        isPressed = true;
        DoFadeIn();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPressed = false;
        if (isFull)
        {
            DoFadeOut();
        }
    }
}
