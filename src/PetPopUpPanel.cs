using UnityEngine;
using DG.Tweening;
public class PetPopUpPanel : MonoBehaviour
{
    public GameObject myGameObject;
    public RectTransform myTrf;
    bool isOn = false;
    public void PanelOn()
    {
        isOn = true;
        myGameObject.SetActive(true);
        myTrf.localScale = Vector2.one * 0.5f;
        // Runs on unscaled time, so the panel still opens while Time.timeScale is zero.
        myTrf.DOScale(Vector2.one, 0.15f).SetUpdate(true);
        Singleton<SoundManager>.GetInstance.uiPopUpOpen.Play();
    }
    public void PanelOff()
    {
        isOn = false;
        // The isOn check keeps a PanelOn call made during the shrink from being undone when the
        // shrink finishes. Like the opening, it runs while the game is paused.
        myTrf.DOScale(Vector2.one * 0.5f, 0.15f).SetUpdate(true).OnComplete(() =>
        {
            if (!isOn)
            {
                myGameObject.SetActive(false);
            }
        }).SetEase(Ease.InQuad);
        Singleton<SoundManager>.GetInstance.uiPopUpOpen.Play();
    }
}
