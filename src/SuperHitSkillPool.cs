/*
 * A lightning skill that strikes every monster once per contributing unit, shakes the camera and
 * shows a lightning effect on each monster. It ends at once when no monsters remain.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperHitSkillPool : AbsSkillPool
{

    public BigLightningParticlePoolManager lightningParticlePM;

    public OneShotSoundAsset thunderSoundAsset;

    public override bool UseSkill(skillIcon si)
    {
        myObj.SetActive(true);
        StartCoroutine(SuperHitSkill());
        return true;

    }

    IEnumerator SuperHitSkill()
    {
        BattleUnitsInfo tmpBattleInfo = Singleton<BattleManager>.GetInstance.MonsterBattleUnits;

        if (Singleton<BattleManager>.GetInstance.MonsterBattleUnits.BattleUnitList.Count == 0)
        {
            DisableObject();
            yield break;
        }

        int Count = tmpBattleInfo.BattleUnitList.Count;

        // The copy keeps the loop's targets fixed even if the list changes as hits land.
        BattleUnit[] tmpArray = tmpBattleInfo.BattleUnitList.ToArray();

        // Each monster is hit once per unit in the skill, for example 3 units give 3 hits each.
        int SkillCount = myPoolManager.GetBuCount();

        // The multiplier is 3 by default; owning the item scales it by 1 + buffValue.
        float BuffValue = 3;
        if (Singleton<DataManager>.GetInstance.CheckBattleItemHave(mySKillItem))
        {
            BuffValue *= 1 + mySKillItem.buffValue;
        }

        thunderSoundAsset.Play();

        for (int i = 0; i < Count; i++)
        {
            for (int j = 0; j < SkillCount; j++)
            {
                // Every hit uses the first contributing unit as the source, passing -1 and 1.0
                // along with the multiplier.
                tmpArray[i].GetDamage(myPoolManager.myBuList[0] ,-1, BuffValue, 1.0f);
            }

            // Any previous shake is killed and the camera is re-centred, so per-monster shakes
            // don't stack into drift.
            Camera.main.transform.DOKill();
            Camera.main.transform.localPosition = Vector3.zero;

            Camera.main.transform.DOShakePosition(0.2f, 0.5f, 120, 90.0f, false, true);

            lightningParticlePM.PopObject().DoLight(tmpArray[i].HeroTrf.position);
        }
        DisableObject();
    }
}
