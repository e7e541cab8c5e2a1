/*
 * Sets a UI Text's font, and optionally its text, from the current locale. The font size starts
 * from the size the text had when first seen. Listeners run after every update.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class LocaleTextChanger : MonoBehaviour
{
    public Text myText;
    [Sirenix.OdinInspector.ShowIf("isFixed", true)]
    public string myKey;
    public bool isFixed = true;
    public bool isBold;
    public UnityEvent unityEvent;
    public bool isUseFontRatio;
    int FontSize;
    void Awake()
    {
        if (myText == null)
        {
            myText = GetComponent<Text>();
        }
        // The size is captured once as a baseline, so later scaling always starts from the
        // authored size and never compounds.
        FontSize = myText.fontSize;
    }
    void Start()
    {
        SetText();
    }
    public void SetText()
    {
        Font setfont = Singleton<LocaleManager>.GetInstance.GetFontInformation().font;
        // The bold font is used only when this text asks for bold and the locale supports it.
        if (isBold && Singleton<LocaleManager>.GetInstance.GetFontInformation().useBoldFont)
        {
            setfont = Singleton<LocaleManager>.GetInstance.GetFontInformation().boldFont;
        }
        if (isUseFontRatio)
        {
            // Scaling applies only when the font actually changes, for example a baseline of 30
            // with a ratio of 0.9 gives 27.
            if (myText.font != setfont)
            {
                myText.fontSize = Mathf.FloorToInt(FontSize * Singleton<LocaleManager>.GetInstance.GetFontInformation().ratioValue);
            }
        }
        else
        {
            myText.fontSize = FontSize;
        }
        
        myText.font = setfont;
        // Non-fixed texts keep their current string and only get the font and size.
        if (isFixed)
        {
            myText.text = GetMyValue();
        }
        unityEvent.Invoke();
    }
    public void SetText(string KeyValue)
    {
        // Captures the baseline if it was not yet taken. This overload changes only the string,
        // not the font.
        if (FontSize == 0)
        {
            FontSize = myText.fontSize;
        }
        myText.text = Singleton<LocaleManager>.GetInstance.GetValue(KeyValue);
        unityEvent.Invoke();
    }
    public string GetMyValue()
    {
        return Singleton<LocaleManager>.GetInstance.GetValue(myKey);
    }
}
