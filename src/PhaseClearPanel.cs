/*
 * Panel shown between battle phases. PanelOn grants skill points and slides the reward button in
 * from the left. The next button disables the panel and starts the next phase. It then slides the
 * button out to the right and hides the panel when that slide ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PhaseClearPanel : MonoBehaviour
{
    public Button myBtn;
    public GameObject myOb;
    public RectTransform RewardButtonTrf;
    public ItemData[] bonusItems;
    public bool isPhaseWait;

    public void PanelOff()
    {
        myOb.SetActive(false);
        GlobalUIManager.GetInstance.UpPanelUp();
    }
    public void PanelOn(int phaseNum)
    {
        SetActive();
        GlobalUIManager.GetInstance.UpPanelDown();
        myOb.SetActive(true);
        // The base gain is 2 SP, 2 more when CheckHeroContainsNum(30) is true, plus intValue for
        // each held bonus item; e.g. with that check true and one held item worth 3, the total is
        // 7.
        Singleton<BattleManager>.GetInstance.skillController.AddSp(2);
        if(Singleton<BattleManager>.GetInstance.HeroBattleUnits.CheckHeroContainsNum(30))
        {
            
            Singleton<BattleManager>.GetInstance.skillController.AddSp(2);
        }
        for(int i = 0; i<bonusItems.Length; i++)
        {
            if(Singleton<DataManager>.GetInstance.CheckBattleItemHave(bonusItems[i]))
            {
                Singleton<BattleManager>.GetInstance.skillController.AddSp(bonusItems[i].intValue);
            }
        }
        RewardButtonTrf.anchoredPosition = new Vector2(-1242, RewardButtonTrf.anchoredPosition.y);
        RewardButtonTrf.DOAnchorPosX(0, 0.5f);
    }
    public void ClickNextButton()
    {
        // Disabling the button first keeps a second tap from calling GoNextPhase again during the
        // slide-out.
        SetDisactive();
        Singleton<BattleManager>.GetInstance.GoNextPhase();
        OffAni();
        Singleton<SoundManager>.GetInstance.btnClick.Play();
    }
    public void OffAni()
    {
        RewardButtonTrf.DOAnchorPosX(1242, 0.5f).OnComplete(PanelOff);
    }
    public void SetActive()
    {
        isPhaseWait = true;
        myBtn.enabled = true;
    }
    public void SetDisactive()
    {
        isPhaseWait = false;
        myBtn.enabled = false;
    }
}
