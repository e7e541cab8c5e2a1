/*
 * Tracks one area's upgrade level and the progress toward the next level, and shows them on a
 * level label and a fill gauge. It runs in one of two modes chosen by isUseUpgradeData. In the
 * first mode, level and banked gold are stored in ObscuredPrefs, and AddExpPoint moves gold into
 * levels. In the second mode, both values come from the average level in myArea.myUpgradeData, and
 * its fractional part fills the gauge. LevelGageSetting redraws the display at once.
 * LevelGageSettingDir first adds value, then animates the gauge with DOTween and plays particles
 * on a level-up.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class RoomUpgradePanelMaker : MonoBehaviour
{
    public RectTransform myTrf;
    public RoomUpgradeButton UpgradeButtonPrefab;

    public Area myArea;
    
    public Text TotalLevelText;
    public Image TotalLevelGage;

    public bool isUseUpgradeData;
    
    [Button("Make Buttons")]
    public void PanelSetting()
    {
        // Makes one clone per PriceBalance entry under the prefab's parent, naming it after the
        // entry. Each clone is activated, so the prefab can stay inactive as a template.
        for (int i = 0; i < myArea.myUpgradeData.PriceBalance.Count; i++)
        {
            RoomUpgradeButton tmpUgButton = Instantiate(UpgradeButtonPrefab,UpgradeButtonPrefab.transform.parent);
            tmpUgButton.upgradeCategory = myArea.myUpgradeData.PriceBalance[i].Name;
            tmpUgButton.ButtonNameText.text = myArea.myUpgradeData.PriceBalance[i].Name;
            tmpUgButton.name = myArea.myUpgradeData.PriceBalance[i].Name + "UpgradeButton";
            tmpUgButton.gameObject.SetActive(true);
        }
    }

    public void SetGiveGold(int giveGold)
    {
        // Both stored keys are built from gameObject.name. Renaming the object starts it from
        // defaults, and two panels with the same name share their values.
        ObscuredPrefs.SetInt(gameObject.name + ".GiveGold", giveGold);
    }

    public int GetGiveGold()
    {
        return ObscuredPrefs.GetInt(gameObject.name + ".GiveGold");
    }

    public void SetLevel(int targetLevel)
    {
        ObscuredPrefs.SetInt(gameObject.name + ".Level", targetLevel);
    }

    public int GetLevel()
    {
        // Defaults to 1, so a save with no stored level starts at level 1.
        return ObscuredPrefs.GetInt(gameObject.name + ".Level",1);
    }

    /// <summary>
    /// Banks value toward the next level and carries any overflow into further levels through
    /// recursion, so one call can pass several levels. For example, at level 1 with 30 stored and
    /// 100 needed for level 2, adding 150 gives 180. That leaves a remainder of 80, sets level 2,
    /// and recurses with 80 against the cost of level 3. Ending the recursion relies on each
    /// threshold being positive. Returns true when at least one level was gained.
    /// </summary>
    public bool AddExpPoint(int addExpValue)
    {
        int needExp = myArea.myUpgradeData.GetNeedLevelUpGold(GetLevel() + 1);
        int exp = GetGiveGold();

        if(exp + addExpValue >= needExp)
        {
            int remainExp = (exp + addExpValue) - needExp;
            SetGiveGold(0);
            SetLevel(GetLevel() + 1);
            AddExpPoint(remainExp);
            return true;
        }
        else
        {
            SetGiveGold(exp + addExpValue);
            return false;
        }
    }

    public void LevelGageSetting()
    {
        if (isUseUpgradeData)
        {
            TotalLevelText.text = "LV." + GetLevel();
            // Fill is stored gold over the cost of the next level, so 40 of 100 gives 0.4.
            TotalLevelGage.fillAmount = (float)GetGiveGold() / (float)myArea.myUpgradeData.GetNeedLevelUpGold(GetLevel() + 1);
        }
        else
        {
            // An average of 3.25 shows "LV.3" with the gauge a quarter full.
            float totalLevel = myArea.myUpgradeData.GetAverageLevel();
            float gageLevel = totalLevel - Mathf.Floor(totalLevel);
            
            TotalLevelText.text = "LV." + ((int)totalLevel).ToString();
            TotalLevelGage.fillAmount = gageLevel;
        }
    }

    public void LevelGageSettingDir(int giveMoney = 0)
    {
        if (isUseUpgradeData)
        {
            int beforeLevel = GetLevel();
            bool isLevelUp = AddExpPoint(giveMoney);
            int afterLevel = GetLevel();
            
            // Read after AddExpPoint, so it holds the remainder after any level-up. On a level-up
            // it is replaced by 1, so the gauge first fills completely.
            float gageLevel = (float)GetGiveGold() / (float)myArea.myUpgradeData.GetNeedLevelUpGold(GetLevel() + 1);
            if (isLevelUp)
            {
                gageLevel = 1f;
            }

            TotalLevelGage.DOFillAmount(gageLevel, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // After the full-gauge tween, the label is updated and the gauge restarts from 0,
                // filling toward the carried-over remainder.
                if (isLevelUp)
                {
                    TotalLevelText.text = "LV." + GetLevel();
                    TotalLevelGage.fillAmount = 0;
                    TotalLevelGage.DOFillAmount((float) GetGiveGold() / (float) myArea.myUpgradeData.GetNeedLevelUpGold(GetLevel() + 1), 0.1f).SetEase(Ease.Linear);
                    
                    ParticleObject expParticle = Singleton<PoolingManager>.GetInstance.expParticlePoolManager.PopObject();
                    expParticle.ActiveObject();
                    Vector3 upEffectPos = GlobalUIManager.GetInstance.mainCamTrf.position + new Vector3(5.847f, 2.47f);
                    upEffectPos.z = 0;
                    expParticle.myTrf.position = upEffectPos;
                    
                    
                    // Spawns 20 diamonds per level gained, so a jump from level 3 to 5 spawns 40.
                    Singleton<PoolingManager>.GetInstance
                        .diaomndParticlePoolManager.DiaMondsJump2(upEffectPos, (afterLevel - beforeLevel) * 20);
                }
            });
        }
        else
        {
            bool levelUp = false;
            float totalLevel = myArea.myUpgradeData.GetAverageLevel();
            float gageLevel = totalLevel - Mathf.Floor(totalLevel);

            // A whole-number average is treated as a fresh level-up: the gauge fills to 1 and then
            // resets. This happens on every whole average, even if the level did not change in
            // this call.
            if (gageLevel == 0)
            {
                gageLevel = 1;
                levelUp = true;
            }

            // Captured before the tween, so the completion callback shows the level as it was at
            // call time.
            int targetLevel = (int) myArea.myUpgradeData.GetAverageLevel();
            
            TotalLevelGage.DOFillAmount(gageLevel, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (levelUp)
                {
                    TotalLevelText.text = "LV." + targetLevel.ToString();
                    TotalLevelGage.fillAmount = 0;
                    
                 
                    ParticleObject expParticle = Singleton<PoolingManager>.GetInstance.expParticlePoolManager.PopObject();
                    expParticle.ActiveObject();
                    Vector3 upEffectPos = GlobalUIManager.GetInstance.mainCamTrf.position + new Vector3(5.847f, 2.47f);
                    upEffectPos.z = 0;
                    expParticle.myTrf.position = upEffectPos;
                }
            });
        }
    }
}
