/*
 * Switches between a hero dictionary panel and a rune dictionary panel. The chosen one slides to x
 * 0 while the other slides out to ±1242 over 0.3 s and is deactivated when its slide ends. The tab
 * sprites, text colours and header images are swapped to match. isHeroPanel holds the side last
 * chosen; the slide-out callback checks it, so a quick switch back leaves the returning panel
 * active.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CharRunePanel : MonoBehaviour
{
    public HeroDictionaryPanel heroDictionaryPanel;
    public RuneDictionaryPanel runeDictinaryPanel;

    public DictionaryPanel heroDictionaryInfoPanel;
    public RuneSlotsPanel runeSlotsPanel;

    public bool isHeroPanel;

    public Sprite ActiveSprite;
    public Sprite DisableSprite;
    public Color ActiveColor;
    public Color DisableColor;

    public TextAndImage StatButton;
    public TextAndImage RandomButton;

    public int TargetSlotNumber;

    public RuneButtonLocker runeButtonLocker;

    public void Init()
    {
        // Passing false starts on the hero side without the swap sound.
        SetHeroPanel(false);
        heroDictionaryPanel.SetStatViewPanel(false);
        runeDictinaryPanel.SetStatViewPanel(false);
    }

    void SetActive(TextAndImage tAndI)
    {
        tAndI.myImage.sprite = ActiveSprite;
        tAndI.myText.color = ActiveColor;
    }
    void SetDisable(TextAndImage tAndI)
    {
        tAndI.myImage.sprite = DisableSprite;
        tAndI.myText.color = DisableColor;
    }

    public void SetHeroPanel(bool withSound = true)
    {
        SetActive(StatButton);
        SetDisable(RandomButton);
        DicImageRen.sprite = HeroDicSprite;
        GotchaImageRen.sprite = HeroGotchaSprite;
        // Resizes each image to its newly assigned sprite, since the hero and rune sprites may
        // differ in size.
        DicImageRen.SetNativeSize();
        GotchaImageRen.SetNativeSize();

        isHeroPanel = true;
        heroDictionaryPanel.gameObject.SetActive(true);
        heroDictionaryPanel.myTrf.DOAnchorPosX(0, 0.3f);
        runeDictinaryPanel.myTrf.DOAnchorPosX(1242, 0.3f).OnComplete(()=> 
        {
            // By completion the user may have switched back, so the panel is hidden only if it is
            // still the inactive side.
            if (isHeroPanel == true)
            { 
                runeDictinaryPanel.myTrf.gameObject.SetActive(false);
            }
        });
        if (withSound)
        {
            SoundManager.GetInstance.displaySwapSound.Play();
        }
    }
    public void SetRunePanel(bool withSound = true)
    {
        SetActive(RandomButton);
        SetDisable(StatButton);
        DicImageRen.sprite = RuneDicSprite;
        GotchaImageRen.sprite = RuneGotchaSprite;
        DicImageRen.SetNativeSize();
        GotchaImageRen.SetNativeSize();

        isHeroPanel = false;
        runeDictinaryPanel.gameObject.SetActive(true);
        runeDictinaryPanel.myTrf.DOAnchorPosX(0, 0.3f);
        heroDictionaryPanel.myTrf.DOAnchorPosX(-1242, 0.3f).OnComplete(() => 
        {
            if (isHeroPanel == false)
            { 
                heroDictionaryPanel.myTrf.gameObject.SetActive(false);
            }
        });
        if (withSound)
        {
            SoundManager.GetInstance.displaySwapSound.Play();
        }
    }
    public Image DicImageRen;
    public Image GotchaImageRen;

    public Sprite HeroDicSprite;
    public Sprite HeroGotchaSprite;

    public Sprite RuneDicSprite;
    public Sprite RuneGotchaSprite;

    /// <summary>
    /// Calls SetStatViewPanel(true) on both panels, so the view stays in step when the tab changes.
    /// </summary>
    public void SetInformation()
    {
        SoundManager.GetInstance.displaySwapSound.Play();
        heroDictionaryPanel.SetStatViewPanel(true);
        runeDictinaryPanel.SetStatViewPanel(true);

    }
    public void SetGotcha()
    {
        SoundManager.GetInstance.displaySwapSound.Play();
        heroDictionaryPanel.SetRandomViewPanel(true);
        runeDictinaryPanel.SetRandomViewPanel(true);
    }
}
