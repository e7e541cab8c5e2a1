using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Explanation bubble in the hero panels: one shows the hero's active skill, another its passive.
/// </summary>
public class ExplainMalpoong : MonoBehaviour
{
    public Image iconImage;
    public Text explainText;

    /// <summary>
    /// Shows the icon and the localized name of the skill at mySkillNumber, the skill shared by
    /// every hero with that number.
    /// </summary>
    public void SetSkillView(HeroBasicData heroBasicData)
    {
        skillInformation skill = Singleton<DataDictionary>.GetInstance.skillInformations[heroBasicData.mySkillNumber];
        iconImage.sprite = skill.mySkillPoolManager.iconSprite;
        explainText.text = Singleton<LocaleManager>.GetInstance.GetValue(skill.skillName);
    }

    /// <summary>
    /// Shows the passive sprite and the hero's own explanation, "Hero.(unique number).Explain";
    /// a hero without a special ability hides the bubble.
    /// </summary>
    public void SetPassiveView(HeroBasicData heroBasicData)
    {
        gameObject.SetActive(heroBasicData.isHaveSpecialAbility);
        if (!heroBasicData.isHaveSpecialAbility)
        {
            return;
        }
        iconImage.sprite = heroBasicData.passiveSprite;
        explainText.text = Singleton<LocaleManager>.GetInstance.GetValueHeroExplain(heroBasicData.myUniqueNumber.ToString());
    }
}
