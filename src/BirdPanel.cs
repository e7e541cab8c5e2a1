/*
 * Shows a result panel with three pet bonus rows: healing, experience and gold. Each row is tied
 * to a pet number and totals a value. A row shows only when its pet is owned and its value is
 * nonzero. The whole panel stays hidden when all three values are zero.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A struct, so the methods change values only when they are called on the BirdPanel fields
/// themselves, not on copies.
/// </summary>
[Serializable]
public struct BirdText
{
    public GameObject PetObj;
    public GameObject TextPanelObj;
    public int PetNum;
    public string fixedText;
    public int Value;
    public Text text;

    public void ClearValue()
    {
        Value = 0;
        SetHealText();
    }

    /// <summary>
    /// Passing textChange false adds to the total without redrawing it. The label then shows the
    /// old value until SetHealText runs.
    /// </summary>
    public void PlusValue(int plusValue, bool textChange = true)
    {
        Value += plusValue;
        if (textChange)
            SetHealText();
    }

    public void SetHealText()
    {
        text.text = Value.ToString();
    }

    public void CheckPetOn()
    {
        bool isOn = DataDictionary.GetInstance.petInformations[PetNum].GetHave();
        PetObj.SetActive(isOn);
        TextPanelObj.SetActive(isOn);
    }

    public bool CheckPetOn2()
    {
        return DataDictionary.GetInstance.petInformations[PetNum].GetHave();
    }

    public bool CheckNothing()
    {
        // A zero row hides its panel, and the method returns true.
        bool result = Value == 0;
        if (result)
        {
            TextPanelObj.SetActive(false);
        }
        else
        {
            TextPanelObj.SetActive(true);
        }
        return result;
    }
}


public class BirdPanel : MonoBehaviour
{
    public GameObject myObj;

    public BirdText HealignTexts;
    public BirdText ExpTexts;
    public BirdText GoldTexts;

    public VerticalLayoutGroup layoutGroup;

    public RectTransform panelTrf;

    public GameObject PetPanelObj;
    public RectTransform HeroFightTextTrf;
    public RectTransform GetStatTrf;
    public RectTransform GetTextTrf;

    public void OnBirdPanel()
    {
        HealignTexts.CheckPetOn();
        ExpTexts.CheckPetOn();
        GoldTexts.CheckPetOn();

        // & checks every row, so each zero row is hidden.
        bool nothingText = HealignTexts.CheckNothing() & ExpTexts.CheckNothing() & GoldTexts.CheckNothing();

        if (nothingText)
        {
            // With all three rows at zero, nothing is shown.
            return;
        }

        bool ShowCat = HealignTexts.CheckPetOn2() || ExpTexts.CheckPetOn2() || GoldTexts.CheckPetOn2();

        // With a pet owned the pet panel shows and the texts keep their place beside it; without
        // one the texts move up into its room.
        PetPanelObj.SetActive(ShowCat);
        if (!ShowCat)
        {
            HeroFightTextTrf.anchoredPosition = Vector2.up * 191f;
            GetStatTrf.anchoredPosition = Vector2.up * -29f;
            GetTextTrf.anchoredPosition = Vector2.up * -249f;
        }

        myObj.SetActive(true);
        // Restores full size, because OffBirdPanel leaves the panel scaled to half.
        panelTrf.localScale = Vector3.one;
        MyExtensions.layoutRefresh(layoutGroup);
    }

    public void OffBirdPanel()
    {
        SoundManager.GetInstance.btnClick.Play();
        // The panel shrinks to half over 0.15 seconds before it is deactivated.
        panelTrf.DOScale(Vector2.one * 0.5f, 0.15f).OnComplete(() => myObj.SetActive(false)).SetEase(Ease.InQuad);
    }

    public void ClearBirdPanel()
    {
        HealignTexts.ClearValue();
        ExpTexts.ClearValue();
        GoldTexts.ClearValue();
    }
}
