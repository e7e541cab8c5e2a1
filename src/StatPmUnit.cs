/*
 * Drives one row of the stat panel. SetInfo fills a fight-type icon, a stat icon and name, and a
 * signed percent from a buff. FadeIn and FadeOut tween all five graphics together with DOTween
 * over 0.3 seconds. SetAhphaZero kills running tweens before zeroing alpha, so a fade already in
 * progress cannot raise the alpha again.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class StatPmUnit : MonoBehaviour
{
    public StatPmPanel statPmPanel;
    public HorizontalLayoutGroup horizontalLayoutGroup;
    

    public Image ftImg;
    public Image statImg;
    public Text statText;
    public Text statValueText;
    
    public Image UpDownImg;
    public RectTransform UpDownTrf;


    public void FadeIn()
    {
        ftImg.DOFade(1, 0.3f).SetEase(Ease.Linear);
        statImg.DOFade(1, 0.3f).SetEase(Ease.Linear);
        statText.DOFade(1, 0.3f).SetEase(Ease.Linear);
        statValueText.DOFade(1, 0.3f).SetEase(Ease.Linear);
        UpDownImg.DOFade(1, 0.3f).SetEase(Ease.Linear);
    }

    public void SetAhphaZero()
    {
        ftImg.DOKill();
        statImg.DOKill();
        statText.DOKill();
        statValueText.DOKill();
        UpDownImg.DOKill();
        ftImg.SetAlpha(0f);
        statImg.SetAlpha(0f);
        statText.SetAlpha(0f);
        statValueText.SetAlpha(0f);
        UpDownImg.SetAlpha(0f);
    }

    public void FadeOut()
    {
        ftImg.DOFade(0, 0.3f).SetEase(Ease.Linear);
        statImg.DOFade(0, 0.3f).SetEase(Ease.Linear);
        statText.DOFade(0, 0.3f).SetEase(Ease.Linear);
        statValueText.DOFade(0, 0.3f).SetEase(Ease.Linear);
        UpDownImg.DOFade(0, 0.3f).SetEase(Ease.Linear);
    }
    
    public void SetInfo(buffInfo bi)
    {
        ftImg.sprite = statPmPanel.fightTypeSpriteDictionary.GetValue(bi.fightType);
        ftImg.SetNativeSize();
        statImg.sprite = statPmPanel.statTypeStatInformationDictionary.GetValue(bi.statType).icon;
        var statName = statPmPanel.statTypeStatInformationDictionary.GetValue(bi.statType).text;
        // Names shorter than three characters get a leading space, so a two-letter name is padded
        // to three characters.
        if (statName.Length < 3)
        {
            statText.text = " " + statName;
        }
        else
        {
            statText.text = statName;
        }
        
        // buffValue is a fraction: 0.5 shows as "+50%" and -0.25 as "-25%". Zero counts as a gain
        // and gets "+".
        var percent = bi.buffValue * 100f;

        if (percent >= 0f)
        {
            statValueText.text = "+" + percent.ToString() + "%";
        }
        else
        {
            statValueText.text = percent.ToString() + "%";
        }

        // Runs last, after the sprite size and texts have changed, so the layout uses the new
        // widths.
        horizontalLayoutGroup.layoutRefresh();
    }
}
