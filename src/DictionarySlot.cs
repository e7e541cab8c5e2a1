/*
 * Represents one hero in the encyclopedia grid. SetSlot, called once from
 * DictionaryPanel.MakeSlots, binds the slot to a dictionary number and shows a black silhouette
 * with the stat widgets hidden. SetSlotActive switches it to an owned hero, tinting the icon white
 * and showing level, HP and attack. SeeDicitionary, the click handler, opens the panel's detail
 * view: owned slots convert their dictionary number to a myHaveHeroes index through DataManager,
 * and other slots open the unknown view.
 */
using UnityEngine.UI;
using UnityEngine;

public class DictionarySlot : MonoBehaviour
{
    public int myIndex;//이건 본딘의 위치가 아니라 이 DictionarySlot이 나타내는 본딘의 인덱스
    public DictionaryPanel myDictionaryPanel;
    public Image SlotImage;
    public Image myImage;
    public RectTransform myTrf;

    public Sprite ActiveSlotImage;
    public Sprite DisactiveSlotImage;

    public GameObject LvTextObj;
    public GameObject HpIcon;
    public GameObject AttackIcon;

    public Text lvText;
    public Text HpText;
    public Text AttackText;
    
    public bool isActive = false;
    public HeroData myHeroData;

    public void SetSlot(int DictionaryNumber) 
    {
        // Cached here because DictionaryPanel.SortHeroSlots and PositionSet read myTrf of every
        // slot.
        myTrf = GetComponent<RectTransform>();
        myIndex = DictionaryNumber;
        myImage.sprite = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[DictionaryNumber].icon;
        myImage.SetNativeSize();
        myImage.GetComponent<RectTransform>().anchoredPosition = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[DictionaryNumber].dSlotPivot;
        SlotImage.sprite = DisactiveSlotImage;
        gameObject.name = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[DictionaryNumber].HeroNameKey;
        myImage.color = Color.black;
        isActive = false;

        LvTextObj.SetActive(false);
        HpIcon.SetActive(false);
        AttackIcon.SetActive(false);
    }

    public void SetSlotActive(HeroData heroData) {
        myHeroData = heroData;
        myImage.sprite = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[heroData.myUniqueHeroNumber].icon;
        myImage.SetNativeSize();
        SlotImage.sprite = ActiveSlotImage;
        myImage.color = Color.white;
        isActive = true;

        LvTextObj.SetActive(true);
        HpIcon.SetActive(true);
        AttackIcon.SetActive(true);

        SetStat(heroData);
    }

    public void SetStat(HeroData heroData)
    {
        lvText.text = "LV." + heroData.Level.ToString();
        int typeStat = (int)heroData.GetFullHp();
        HpText.text = typeStat.ToUnitString();
        // The slot shows GetAtkStat, while the detail pane shows GetAtkStat2.
        typeStat = (int)heroData.GetAtkStat();
        AttackText.text = typeStat.ToUnitString();
    }

    public void SeeDicitionary()
    {
        Singleton<SoundManager>.GetInstance.btnClick.Play();
        if (isActive)
        {
            myDictionaryPanel.SetInformationUI(Singleton<DataManager>.GetInstance.GetSlotNumberByDictionaryNumber(myIndex));
        }else
        {
            myDictionaryPanel.SetInformationUnknown(myIndex);
        }
    }
}
