/*
 * Runs the settings pop-up: scale-and-fade opening and closing, music and sound-effect switches, a
 * credits sub-panel and buttons that open external pages. Switch state lives in SoundManager's
 * savers. LoadSwitchSetting copies it to the switches at Start, and each toggle flips the saved
 * value rather than the value the switch shows.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingPanel : MonoBehaviour
{


    public OnOffSwitch BgmSwitch;
    public OnOffSwitch SfxSwitch;

    public RectTransform myTrf;

    public Image BackGroundImage;
    public Image CreditImage;
    public Image RestoreImage;

    bool isOn;
    public GameObject CreditPanel;

    private void Start()
    {
        LoadSwitchSetting();
    }
    /// <summary>
    /// Opens from half scale to full over 0.15 seconds, fading the backdrop to 0.7 and the two
    /// images to opaque.
    /// </summary>
    public void SettingPanelOn()
    {
        gameObject.SetActive(true);
        isOn = true;
        myTrf.localScale = Vector2.one * 0.5f;
        BackGroundImage.DOFade(0.7f, 0.15f);
        CreditImage.DOFade(1f, 0.15f);
        RestoreImage.DOFade(1f, 0.15f);
        myTrf.DOScale(Vector2.one, 0.15f);
        SoundManager.GetInstance.uiPopUpOpen.Play();
    }

    /// <summary>
    /// The panel is deactivated only if isOn is still false when the shrink ends, so reopening it
    /// during the close animation keeps it shown.
    /// </summary>
    public void SettingPanelOff()
    {
        BackGroundImage.DOFade(0, 0.15f);
        CreditImage.DOFade(0, 0.15f);
        RestoreImage.DOFade(0, 0.15f);

        isOn = false;
        myTrf.DOScale(Vector2.one * 0.5f, 0.15f).SetEase(Ease.InQuad).OnComplete(() =>
        {
            if (isOn == false)
            {
                gameObject.SetActive(false);
            }
        });
        SoundManager.GetInstance.uiPopUpClose.Play();
    }
    public void LoadSwitchSetting()
    {
        BgmSwitch.SetOnOffByBool(SoundManager.GetInstance.bgmOnOffSaver.GetValue());
        SfxSwitch.SetOnOffByBool(SoundManager.GetInstance.effectOnOffSaver.GetValue());
    }
    /// <summary>
    /// The new state is computed from the saver, so a switch that shows the wrong state is
    /// corrected by the next press.
    /// </summary>
    public void ChangeBGMOnOff()
    {
        bool tempOnOff = !SoundManager.GetInstance.bgmOnOffSaver.GetValue();
        BgmSwitch.SetOnOffByBool(tempOnOff);
        SoundManager.GetInstance.BgmOnSet(tempOnOff);
        SoundManager.GetInstance.btnClick.Play();
    }
    public void ChangeEffectOnOff()
    {
        bool tempOnOff = !SoundManager.GetInstance.effectOnOffSaver.GetValue();
        SfxSwitch.SetOnOffByBool(tempOnOff);
        SoundManager.GetInstance.EffectOnSet(tempOnOff);
        SoundManager.GetInstance.btnClick.Play();

    }

    public void CreditPanelOn()
    {
        CreditPanel.SetActive(true);
    }
    public void CreditPanelOff()
    {
        CreditPanel.SetActive(false);
    }

    /// <summary>
    /// Each address is read from Startup.Instance at click time.
    /// </summary>
    public void ClickFacebook()
    {
        Application.OpenURL(Startup.Instance.facebookLink);
    }
    public void ClickYoutube()
    {
        Application.OpenURL(Startup.Instance.youtubeLink);
    }
    public void ClickPolicy()
    {
        Application.OpenURL(Startup.Instance.policyLink);
    }
    public void ClickMoreGame()
    {
        Application.OpenURL(Startup.Instance.moreGamesLinkAOS);

    }
}
