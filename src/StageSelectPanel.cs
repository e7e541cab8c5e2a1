/*
 * Stage select map that keeps the highest unlocked continent index in ObscuredPrefs, showing
 * continents up to it as active and later ones as disabled. getInstance is set in Awake, and
 * IslandView and StageContinent reach the panel through it for materials and continent unlocking.
 */
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class StageSelectPanel : MonoBehaviour
{
    public static StageSelectPanel getInstance;
    public Material GrayScaleMaterial;
    public Material DefaultMaterial;
    public StageInformation StageInformationPanel;
    public StageContinent[] stageContients;
    private void Awake()
    {
        getInstance = this;
    }
    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
    public int GetTargetContientNumber()
    {
        return ObscuredPrefs.GetInt("TargetContientNumber", 0);
    }
    public void SetTargetContientNumber(int n)
    {
        ObscuredPrefs.SetInt("TargetContientNumber", n);

    }
    public void PlusTargetContientNumber()
    {
        int nextNumber = GetTargetContientNumber() + 1;
        // Past the last continent nothing changes, so the saved index never exceeds Length - 1.
        if (nextNumber < stageContients.Length)
        {
            SetTargetContientNumber(GetTargetContientNumber() + 1);
            Init();
        }
    }
    private void Start()
    {
        Init();
    }
    public void Init()
    {
        int targetNumber = GetTargetContientNumber();
        // The loop includes targetNumber itself: with index 1, continents 0 and 1 are active.
        for (int i = 0; i < targetNumber + 1; i++)
        {
            stageContients[i].myIslandView.DoIslandActive();
        }
        for (int i = targetNumber + 1; i < stageContients.Length; i++)
        {
            stageContients[i].myIslandView.DoIslandDisable();
        }
    }
}
