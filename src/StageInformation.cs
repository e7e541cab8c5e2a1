/*
 * Panel for a chosen stage that previews the flight area's heroes and the stage's monsters as
 * pooled battle units with level labels, and shows the discounted fight fee. Opening it stores the
 * target stage, lays out both preview rows and writes the fee. Closing it, directly or through
 * GoBattleRoom, returns every preview unit and label to its pool before hiding the panel. The text
 * setters write to either uGUI or TextMeshPro fields, chosen by isUgui.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Sirenix.OdinInspector;

[System.Serializable]
public class SortingObject
{
    public HeroData myHeroData;
    public float XSize;
}
/// <summary>
/// Groups SortingObject entries into separate Tanker, Warrior and Ranger lists.
/// </summary>
[System.Serializable]
public class SortingInformation
{
    public List<SortingObject> Tankers;
    public List<SortingObject> Warriors;
    public List<SortingObject> Rangers;
}
public class StageInformation : MonoBehaviour
{
    public Vector3 HeroPreviewStartPostion;
    public Vector3 MonsterPreviewStartPostion;
    public float xGap;
    public float groupXGap;
    private StageEarth targetEarth;
    private int feeValue;
    #region Preview
    public LevelTextPoolManager levelTextPoolManager;
    private List<BattleUnit> PreviewHeroes;
    private List<LevelText> PreviewHeroLevelTexts;
    private List<BattleUnit> PreviewMonsters;
    private List<LevelText> PreviewMonsterLevelTexts;
    #endregion
    #region Ugui 텍스트
    public bool isUgui;
    [ShowIf("isUgui")]
    public Text monsterRateTxt, feeTxt;
    [HideIf("isUgui")]
    public TextMeshPro monsterRateText, FeeText;
    #endregion
    /// <summary>
    /// targetEarth must be set before SetMonsterPreviewPosition, which reads it.
    /// </summary>
    public void OpenStageInformationPanel(StageEarth stageEarth)
    {
        targetEarth = stageEarth;
        gameObject.SetActive(true);
        SetHeroPrieviewPosition();
        SetMonsterPreviewPosition();
        feeValue = stageEarth.myStageInformation.StageInformations[stageEarth.GetTargetIndex()].GetMonstetTotalLevel() * 10;
        AreaFlight flightArea = AreaManager.GetInstance.flightArea;
        // The fee is total monster level times 10, minus the summed oil discount and All-type buff
        // share, rounded: level 20 gives 200, and discounts 0.1 + 0.05 give 200 - 30 = 170. A
        // summed discount of 1 or more gives a fee of zero or below.
        feeValue = Mathf.RoundToInt(feeValue - feeValue * (flightArea.GetOilCostDiscount(1) + flightArea.OilDisCountBuffData.myBuffListInformation.GetBuffValue(FightType.All)));
        SetFeeText(feeValue);
    }
    public void GoBattleRoom()
    {
        // Closing this panel first returns the previews to their pools, then the stage select
        // panel is hidden before the room changes.
        CloseStageInformationPanel();
        StageSelectPanel.getInstance.ClosePanel();
        Singleton<GameManager>.GetInstance.GoBattleRoom();
    }
    public void CloseStageInformationPanel()
    {
        ClearPreviews();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The lists are created here so they exist before the first open; the capacity only reserves
    /// space, and Count starts at 0.
    /// </summary>
    private void Awake()
    {
        PreviewHeroes = new List<BattleUnit>(777);
        PreviewMonsters = new List<BattleUnit>(777);
        PreviewHeroLevelTexts = new List<LevelText>(777);
        PreviewMonsterLevelTexts = new List<LevelText>(777);
    }
    private void ClearPreviews()
    {
        // The starting count is taken once, and index 0 is removed each pass. Each unit and its
        // label were added as a pair, so each unit list and its label list stay the same length
        // and shrink together.
        int tempCount = PreviewHeroes.Count;
        for (int i = 0; i < tempCount; i++)
        {
            PreviewHeroes[0].PushToPoolManager();
            PreviewHeroes.RemoveAt(0);
            PreviewHeroLevelTexts[0].PushObject();
            PreviewHeroLevelTexts.RemoveAt(0);
        }
        tempCount = PreviewMonsters.Count;
        for (int i = 0; i < tempCount; i++)
        {
            PreviewMonsters[0].PushToPoolManager();
            PreviewMonsters.RemoveAt(0);
            PreviewMonsterLevelTexts[0].PushObject();
            PreviewMonsterLevelTexts.RemoveAt(0);
        }
    }
    private void SetHeroPrieviewPosition()
    {
        for (int i = 0; i < AreaManager.GetInstance.flightArea.HaveHeroes.Count; i++)
        {
            // HaveHeroes holds keys into myHaveHeroes; the hero's unique number then picks which
            // pool to pop the battle unit from.
            int tempUniqueNumber = Singleton<DataManager>.GetInstance.myHaveHeroes[AreaManager.GetInstance.flightArea.HaveHeroes[i]].myUniqueHeroNumber;
            BattleUnit tempBattleUnit = Singleton<BattleManager>.GetInstance.HeroBattileUnitViews[tempUniqueNumber].PopObject();
            PreviewHeroes.Add(tempBattleUnit);
            // Heroes run right from the start position: with xGap 1.5, the third hero (i = 2) sits
            // 3 units right, and its label sits 0.3 below.
            tempBattleUnit.transform.position = HeroPreviewStartPostion + Vector3.right * xGap * i;
            tempBattleUnit.SetPreview();
            tempBattleUnit.SetIdle(true);
            LevelText tempText = levelTextPoolManager.PopObject();
            PreviewHeroLevelTexts.Add(tempText);
            tempText.SetText("Lv. " + Singleton<DataManager>.GetInstance.myHaveHeroes[AreaManager.GetInstance.flightArea.HaveHeroes[i]].Level);
            tempText.transform.position = tempBattleUnit.transform.position + Vector3.down * .3f;
        }
    }
    private void SetMonsterPreviewPosition()
    {
        StageMonstersInformation tempIfo = targetEarth.myStageInformation.StageInformations[targetEarth.GetTargetIndex()];
        int tempMonsterCount = tempIfo.BattleMonsters.Count;
        for (int i = 0; i < tempMonsterCount; i++)
        {
            BattleUnit tempBattleUnit = Singleton<BattleManager>.GetInstance.MonsterBattleUnitViews[tempIfo.BattleMonsters[i].monsterData.myUniqueNumber].PopObject();
            tempBattleUnit.InitEnemyMonster(tempIfo.BattleMonsters[i].monsterData.myUniqueNumber, tempIfo.BattleMonsters[i].Level);
            PreviewMonsters.Add(tempBattleUnit);
            // Monsters run left from their start position with the same xGap, so the two rows
            // extend away from each other.
            tempBattleUnit.transform.position = MonsterPreviewStartPostion + Vector3.left * xGap * i;
            tempBattleUnit.SetPreview();
            tempBattleUnit.SetLeft();
            tempBattleUnit.SetIdle(true);
            LevelText tempText = levelTextPoolManager.PopObject();
            PreviewMonsterLevelTexts.Add(tempText);
            tempText.SetText("Lv. " + tempIfo.BattleMonsters[i].Level);
            tempText.transform.position = tempBattleUnit.transform.position + Vector3.down * .3f;
        }
    }
    public void SetMonsterRateText(float v)
    {
        if (isUgui)
            monsterRateTxt.text = "Monster Rate: " + (int)(v * 100) + "%";
        else
            monsterRateText.text = "Monster Rate: " + (int)(v * 100) + "%";
    }
    public void SetFeeText(float v)
    {
        if (isUgui)
            feeTxt.text = "Fight Fee: " + v + "G";
        else
            FeeText.text = "Fight Fee: " + v + "G";
    }
}
