/*
 * A clickable stage on the stage-select map. It keeps its progress in ObscuredPrefs under keys
 * made of the continent name and this object's name: a cleared flag and the index of the next
 * monster phase. When the index reaches the phase count, SetTargetIndex marks the stage cleared,
 * hides the devil icon and asks the continent to recheck its own clear state. Clicking a stage
 * that is not cleared opens the stage information panel.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StageEarth : MonoBehaviour
{
    public StageContinent myContient;
    public int myStageNumber;
    public BattleFieldInformation myStageInformation;
    public SpriteRenderer myRen;
    public Collider2D myCol;
    

    public GameObject DevilIcon;

    private void Awake()
    {
        myRen = GetComponent<SpriteRenderer>();
    }


    public void CheckClear()
    {
        if (GetStageClear())
        {
            DoStageClear();
        }
        else
        {
            DoStageActive();
        }
    }
    public bool GetStageClear()
    {
        return ObscuredPrefs.GetBool(myContient.name + "." + gameObject.name + "IsClear" );
    }
    public void SetStageClear(bool v)
    {
        ObscuredPrefs.SetBool(myContient.name + "." + gameObject.name + "IsClear", v);
    }

    /// <summary>
    /// Gives the share of phases still left. With 5 phases and an index of 2 it returns 3/5 = 0.6,
    /// and when the index reaches the count it returns 0.
    /// </summary>
    public float GetDevilPercentage()
    {
        return (float)(myStageInformation.StageInformations.Count - GetTargetIndex()) / (float)myStageInformation.StageInformations.Count;
    }

    /// <summary>
    /// The index is saved first, and reaching StageInformations.Count is what triggers the clear.
    /// </summary>
    public void SetTargetIndex(int index)
    {
        ObscuredPrefs.SetInt(myContient.name + "." + gameObject.name + "MonsterRateIndex", index);
        if (index == myStageInformation.StageInformations.Count)
        {
            SetStageClear(true);
            DoStageClear();
            myContient.CheckClear();
        }
    }
    public int GetTargetIndex()
    {
        return ObscuredPrefs.GetInt(myContient.name + "." + gameObject.name + "MonsterRateIndex");
    }

    /// <summary>
    /// The current phase is picked by the saved index.
    /// </summary>
    public StageMonstersInformation GetTargetStageMonstersInformation()
    {
        return myStageInformation.StageInformations[GetTargetIndex()];
    }



    public void DoStageActive()
    {
        myCol.enabled = true;
        myRen.material = StageSelectPanel.getInstance.DefaultMaterial;
        
    }
    public void DoStageDisable()
    {
        myCol.enabled = false;
        myRen.material = StageSelectPanel.getInstance.GrayScaleMaterial;
    }
    public void DoStageClear()
    {
        DevilIcon.SetActive(false);
    }

    /// <summary>
    /// A stage that is already cleared ignores the click.
    /// </summary>
    public void ClickStage()
    {
        if(GetStageClear())
        {

        }
        else
        {
            StageSelectPanel.getInstance.StageInformationPanel.OpenStageInformationPanel(this);
        }
    }
}
