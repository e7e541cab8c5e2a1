/*
 * Represents one world-map stage made of several battle phases. It shows the stage label, a
 * progress gauge and clear marks, and keeps its progress in ObscuredPrefs under keys that start
 * with the GameObject's name. The stored phase index selects the current BattleFieldInformation.
 * When the index reaches the phase count, the stage is marked cleared instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageEarth2 : MonoBehaviour
{
    public bool isTutorialStage;

    public Image FillGage;
    public Color ClearTextColor;

    public Text StageText;

    public GameObject stageBackGround;
    public GameObject ClearLine;
    public GameObject ClearCircle;

    public Sprite myWorldMapSprite;
    public Sprite myPreviewSprite;

    public BattleFieldInformation[] battleFieldInformation;


    public void SetTarget()
    {
        gameObject.SetActive(true);

        StageText.color = ClearTextColor;
        SetGage();
    }

    /// <summary>
    /// Tutorial stages are hidden once cleared. Other stages stay visible with the clear circle and
    /// line shown.
    /// </summary>
    public void DoClear()
    {
        if (isTutorialStage)
        {
            DoDisable();
        }
        else
        {            
            StageText.color = Color.black;
            gameObject.SetActive(true);
            ClearCircle.SetActive(true);
            ClearLine.SetActive(true);
        }
    }
    public void DoDisable()
    {
        StageText.color = Color.black;
        gameObject.SetActive(false);
        if (!isTutorialStage)
            ClearLine.SetActive(false);
    }

    void SetGage()
    {
        // Fill is completed phases over total phases, so index 2 of 5 phases gives 0.4.
        FillGage.fillAmount = (float)GetStageTargetIndex() / battleFieldInformation.Length;
    }

    public bool GetClear()
    {
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(name + ".IsClear");
    }
    public void SetClear()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(name + ".IsClear", true);
    }
    public int GetStageTargetIndex()
    {
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(name + ".PhaseTargetIndex");
    }
    public void SetStageTargetIndex(int index)
    {
        // Reaching the phase count sets the clear flag and leaves the stored index at its earlier
        // value, so the getters below stay inside the array.
        if(index == battleFieldInformation.Length)
        {                  
            SetClear();
            return;
        }

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(name + ".PhaseTargetIndex", index);
    }
    public BattleFieldInformation GetBattleFieldInformation()
    {
        return battleFieldInformation[GetStageTargetIndex()];
    }

    public StageMonstersInformation GetStageMonstersInformation(int index)
    {
        return battleFieldInformation[GetStageTargetIndex()].StageInformations[index];
    }
    
    public StageMonstersInformation GetBossStageMonstersInformation()
    {
        // The boss wave is the last StageInformations entry of the current phase.
        return battleFieldInformation[GetStageTargetIndex()].StageInformations[battleFieldInformation[GetStageTargetIndex()].StageInformations.Count - 1];
    }
}
