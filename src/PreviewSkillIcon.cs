/*
 * Pooled skill icon. SkillIconSetting shows it with the given skill's sprite at native size, and
 * PushThis hides it and returns it to skillIconPoolManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreviewSkillIcon : MonoBehaviour
{
    public SkillIconPoolManager skillIconPoolManager;
    public Image myImg;
    public GameObject myObj;

    public void SkillIconSetting(int skillNum)
    {
        myObj.SetActive(true);
        myImg.sprite = Singleton<DataDictionary>.GetInstance.skillInformations[skillNum].mySkillPoolManager.iconSprite;
        myImg.SetNativeSize();
    }
    public void PushThis()
    {
        myObj.SetActive(false);
        skillIconPoolManager.PushObject(this);
    }
}
