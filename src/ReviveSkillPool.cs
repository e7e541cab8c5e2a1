/*
 * A revive skill that brings random dead heroes back at full HP. How many come back is set by the
 * cost table entry for the current unit count, and owning the skill item lowers its SP cost.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReviveSkillPool : AbsSkillPool
{
    public AnimationParticlePoolManager ReviveEffectPM;

    public override int GetNeedSp()
    {
        // A unit count of zero or beyond the table has no entry, so the cost is 0.
        if (myPoolManager.GetBuCount() < 1 || myPoolManager.GetBuCount() > costDictionary.Length)
        {
            return 0;
        }
        if (Singleton<DataManager>.GetInstance.CheckBattleItemHave(mySKillItem))
        {
            // For example, a listed cost of 8 becomes 5 when the skill item is owned.
            return costDictionary[myPoolManager.GetBuCount() - 1].Cost - 3;
        }
        else
        {
            return costDictionary[myPoolManager.GetBuCount() - 1].Cost;
        }
    }
    public override bool UseSkill(skillIcon si)
    {
        // The skill is refused, returning false, when no hero is dead, so the caller can treat it
        // as not used.
        if (Singleton<BattleManager>.GetInstance.HeroBattleUnits.DeadUnitList.Count > 0)
        {
            myObj.SetActive(true);
            // Starts one DoRevive per revive in the table's Value. DoRevive never yields a frame,
            // so each call runs to completion before the next starts.
            for (int i = 0; i < costDictionary[myPoolManager.GetBuCount() - 1].Value; i++)
            {
                StartCoroutine(DoRevive());
            }
            return true;
        }
        else
        {
            DisableObject();
            return false;
        }
    }

    IEnumerator DoRevive()
    {
        // Later revives find no dead hero once all are back, and they only disable the object.
        if (Singleton<BattleManager>.GetInstance.HeroBattleUnits.DeadUnitList.Count == 0)
        {
            DisableObject();
            yield break;
        }
        Singleton<SoundManager>.GetInstance.healSound.Play();
        BattleUnitsInfo tmpBaInfo = Singleton<BattleManager>.GetInstance.HeroBattleUnits;

        // Picks a random dead hero, then sets it to full HP and refreshes its gauge.
        int ReviveIndex = UnityEngine.Random.Range(0, tmpBaInfo.DeadUnitList.Count);
        BattleUnit DeadHero = Singleton<BattleManager>.GetInstance.ReviveOneHero(tmpBaInfo.DeadUnitList[ReviveIndex]);

        ReviveEffectPM.PopObject().ActiveObject(DeadHero.HeroTrf);

        DeadHero.myHeroData.nowHP = DeadHero.myHeroData.GetFullHp();
        DeadHero.SetHPGage();

        DisableObject();
    }

}
