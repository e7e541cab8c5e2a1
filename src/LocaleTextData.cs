/*
 * Pairs an English and a Korean string. GetString picks one by DataDictionary's isKorean flag, and
 * LocaleTextData wraps one such pair as an asset.
 */
using UnityEngine;

[System.Serializable]
public class localeString
{
    public string englishString;
    public string koreaString;
    public string GetString()
    {
        if(DataDictionary.GetInstance.isKorean)
        {
            return koreaString;
        }
        else
        {
            return englishString;
        }
    }
}



[CreateAssetMenu]
public class LocaleTextData : ScriptableObject
{
    public localeString myLocaleString;
}
