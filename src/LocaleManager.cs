using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Sirenix.OdinInspector;

/// <summary>
/// Font settings for one language, looked up by language name.
/// </summary>
[Serializable]
public class FontInformation
{
  public Font font;
  public float ratioValue;
  public bool useBoldFont;
  [ShowIfAttribute("useBoldFont", true)]
  public Font boldFont;
}

public class LocaleManager : Singleton<LocaleManager>
{
  public CSVImporter myCSVImporter;
  public string lang;

  public Dictionary<string, FontInformation> fontInformationDic = new Dictionary<string, FontInformation>();
  public FontInformation koreanFontInformation;
  public FontInformation englishFontInformation;

  /// <summary>
  /// Appends withJongsung if the last Hangul syllable has a final consonant, else
  /// withoutJongsung. Syllables run from 0xAC00 to 0xD7A3, and (code - 0xAC00) % 28 is the final
  /// index, so 0xAC00 gives 0 and withoutJongsung. A non-Hangul ending returns name unchanged. An
  /// empty name throws.
  /// </summary>
  public static string getComleteWordByJongsung(string name, string withJongsung, string withoutJongsung)
  {
    char lastChar = name[name.Length - 1];

    if (lastChar < 0xAC00 || lastChar > 0xD7A3) return name;
    string ParticleJongsung = ((lastChar - 0xAC00) % 28 > 0) ? (withJongsung) : withoutJongsung;
    return name + ParticleJongsung;
  }

  void Awake()
  {
    // The keys must match the only two values Start leaves in lang.
    fontInformationDic = new Dictionary<string, FontInformation>();
    fontInformationDic.Add("Korean", koreanFontInformation);
    fontInformationDic.Add("English", englishFontInformation);
  }

  void Start()
  {
    // Any other language falls back to English, so lookups by lang hit the dictionary once Start
    // has run.
    if (lang != "Korean")
      lang = "English";
  }

  public FontInformation GetFontInformation()
  {
    return fontInformationDic[lang];
  }

  public string GetValue(string key)
  {
    return myCSVImporter.GetValue(key, lang);
  }

  public string GetValueHeroName(string key)
  {
    // Table keys have the form "Hero.<key>.Name".
    string path = "Hero." + key + ".Name";
    return GetValue(path);
  }
  public string GetValueHeroExplain(string key)
  {
    string path = "Hero." + key + ".Explain";
    return GetValue(path);
  }
}
