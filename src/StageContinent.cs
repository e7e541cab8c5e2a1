/*
 * Tracks progress through one continent's stage phases, saved in ObscuredPrefs under keys prefixed
 * with the GameObject name. Init marks phases before the saved phase as cleared, has the current
 * phase's stages check their own clear state, and disables later phases. CheckClear advances the
 * saved phase once every stage in the current phase is cleared; after the last phase it asks
 * StageSelectPanel to unlock the next continent instead, then rebuilds with Init.
 */
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class StagePhase
{
    public StageEarth[] stageList;
    public void SetClear()
    {
        for(int i=0;i< stageList.Length; i++)
        {
            stageList[i].DoStageClear();
        }
    }
    public void SetActive()
    {
        for (int i = 0; i < stageList.Length; i++)
        {
            stageList[i].CheckClear();
        }
    }
    public void SetDisable()
    {
        for (int i = 0; i < stageList.Length; i++)
        {
            stageList[i].DoStageDisable();
        }
    }
    /// <summary>
    /// An empty stageList counts as fully cleared.
    /// </summary>
    public bool CheckClearAll()
    {
        for (int i = 0; i < stageList.Length; i++)
        {
            if (stageList[i].GetStageClear() == false)
                return false;
        }
        return true;
    }
}
public class StageContinent : MonoBehaviour
{
    public GameObject myGameObject;
    public IslandView myIslandView;
    public StagePhase[] stagePhases;
    public bool defaultActive;
    public int defaultPhase;
    private void Start()
    {
        Init();
    }
    #region Data
    public bool GetContinentActive()
    {
        // The key depends on gameObject.name, so renaming the object moves its saved progress, and
        // continents with the same name share it.
        return ObscuredPrefs.GetBool(gameObject.name + "IsActive", defaultActive);
    }
    public void SetContinentActive(bool v)
    {
        ObscuredPrefs.SetBool(gameObject.name + "IsActive", v);
    }

    public int GetTargetPhaseNumber()
    {
        return ObscuredPrefs.GetInt(gameObject.name + "ClearPhaseNumber", 0);
    }
    public void SetTargetPhaseNumber(int v)
    {
        ObscuredPrefs.SetInt(gameObject.name + "ClearPhaseNumber", v);
    }
    #endregion
    public void Init()
    {
        int targetPhase = GetTargetPhaseNumber();
        for (int i = 0; i < targetPhase; i++)
        {
            stagePhases[i].SetClear();
        }
        // A saved phase equal to the phase count means all phases are cleared, so no phase is made
        // active; the saved value must stay between 0 and the phase count.
        if (targetPhase == stagePhases.Length)
            return;
        stagePhases[targetPhase].SetActive();
        for (int i = targetPhase + 1; i < stagePhases.Length; i++)
        {
            stagePhases[i].SetDisable();
        }
    }
    public void CheckClear()
    {
        if (stagePhases[GetTargetPhaseNumber()].CheckClearAll())
        {
            int nextPhaseNumber = GetTargetPhaseNumber() + 1;
            // With 3 phases, clearing phase 1 saves 2; clearing phase 2 gives 3, which equals
            // Length, so 2 stays saved and the next continent is unlocked.
            if (nextPhaseNumber == stagePhases.Length)
            {
                StageSelectPanel.getInstance.PlusTargetContientNumber();
            }
            else
            {
                SetTargetPhaseNumber(nextPhaseNumber);
            }
            Init();
        }
    }
    public void OpenContinent()
    {
        myGameObject.SetActive(true);
    }
    public void CloseContinent()
    {
        myGameObject.SetActive(false);
    }
}
