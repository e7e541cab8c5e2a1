/*
 * Shows or hides a panel with two stat rows, one for the good buff and one for the bad buff of a
 * battlefield, and holds the two lookup tables those rows read their sprites and names from.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class StatPmPanel : SerializedMonoBehaviour
{
    public FightTypeSpriteDictionary fightTypeSpriteDictionary;
    public StatTypeStatInformationDictionary statTypeStatInformationDictionary;

    public StatPmUnit goodStatPmUnit;
    public StatPmUnit badStatPmUnit;

    public Image myWindow;
    /// <summary>
    /// Activates the panel, then fills each row from its matching buff.
    /// </summary>
    public void StatPanelOn(BattleFieldInformation battleFieldInformation)
    {
        gameObject.SetActive(true);
        goodStatPmUnit.SetInfo(battleFieldInformation.GoodBuff);
        badStatPmUnit.SetInfo(battleFieldInformation.BadBuff);
    }

    public void StatPanelOff()
    {
        gameObject.SetActive(false);
    }
    
    void SetAlphaZero()
    {
    }

    public void FadeIn()
    {
        
    }
    public void FadeOut()
    {
        
    }
}
