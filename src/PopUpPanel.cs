using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One popup button that shows either a label or an image and runs the stored callback.
/// </summary>
[Serializable]
public class CallBackButton
{
    public Action tmp;
    public Text buttonText;
    public Image buttonImg;
    public void SetFunction(string sv, Action action)
    {
        buttonText.gameObject.SetActive(true);
        buttonImg.gameObject.SetActive(false);
        buttonText.text = sv;
        tmp = action;
    }
    public void SetFunction(Sprite img, Action action)
    {
        buttonText.gameObject.SetActive(false);
        buttonImg.gameObject.SetActive(true);
        buttonImg.sprite = img;
        buttonImg.SetNativeSize();
        tmp = action;
    }
    public void DoInvoke()
    {
        // A null callback just closes the popup when the button is tapped.
        if (tmp != null)
        {
            tmp();
        }
    }
    public void Clear()
    {
        tmp = null;
    }
}
public class PopUpPanel : MonoBehaviour
{
    public GameObject myGameObject;
    public RectTransform myTrf;
    bool isOn;
    public Text TitleText;
    public CallBackButton leftBtn;
    public CallBackButton rightBtn;
    public GameObject[] particleObjs;

    public void PanelOn()
    {
        isOn = true;
        myGameObject.SetActive(true);
        myTrf.localScale = Vector2.one * 0.5f;
        // SetUpdate(true) makes the tween ignore timeScale, so the popup still opens while the
        // game is paused.
        myTrf.DOScale(Vector2.one, 0.15f).SetUpdate(true);
        SoundManager.GetInstance.uiPopUpOpen.Play();
    }
    public void PanelOff()
    {
        isOn = false;
        // isOn is checked on completion so a close animation does not hide the panel if it was
        // meant to stay open by then. Like the opening, it runs while the game is paused.
        myTrf.DOScale(Vector2.one * 0.5f, 0.15f).SetUpdate(true).OnComplete(() => {
            if(isOn==false)
            {
                myGameObject.SetActive(false);
            }
        }).SetEase(Ease.InQuad);

        SoundManager.GetInstance.uiPopUpOpen.Play();
        ParticleObjectsOff();
    }
    public void SetPopUpMenuTitle(string titleText)
    {
        TitleText.text = titleText;
        PanelOn();
    }
    /// <summary>
    /// The callback runs after the close starts, so it may set up this same popup again.
    /// </summary>
    public void LCB()
    {
        PanelOff();
        leftBtn.DoInvoke();
    }
    public void RCB()
    {
        PanelOff();
        rightBtn.DoInvoke();
    }
    public void ParticleObjectsOff()
    {
        for(int i = 0; i<particleObjs.Length; i++)
        {
            particleObjs[i].SetActive(false);
        }
    }
}
