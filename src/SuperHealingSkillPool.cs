/*
 * A group healing skill whose SP cost grows with the unit count. It heals each living hero by a
 * fraction of full HP, with one sound for the whole group, and then disables itself in the same
 * frame.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperHealingSkillPool : AbsSkillPool
{
    public AnimationParticlePoolManager HealingEffectPM;

    public override int GetNeedSp()
    {
        // Three SP plus one per unit beyond the first, for example 3 units cost 5.
        return 3 + (myPoolManager.GetBuCount() - 1);
    }

    public override bool UseSkill(skillIcon si)
    {
        myObj.SetActive(true);
        StartCoroutine(HealingOn());
        return true;

    }

    IEnumerator HealingOn()
    {
        BattleUnitsInfo tmpBattleInfo = Singleton<BattleManager>.GetInstance.HeroBattleUnits;
        int Count = tmpBattleInfo.BattleUnitList.Count;

        // Fraction of full HP to heal, scaled by 1 + buffValue inside the mySKillItem check.
        float BuffValue = costDictionary[(myPoolManager.GetBuCount()) - 1].Value;
        if (mySKillItem)
        {
            BuffValue *= 1 + mySKillItem.buffValue;
        }

        // A single sound is played for the group, not one per hero.
        Singleton<SoundManager>.GetInstance.healSound.Play();

        for (int i = 0; i < Count; i++)
        {
            AnimationParticlePool tmpAnimParticle = HealingEffectPM.PopObject();
            tmpAnimParticle.myTrf.SetParent(tmpBattleInfo.BattleUnitList[i].myTrf);
            tmpAnimParticle.myTrf.localPosition = Vector3.up * 0.6f;
            tmpAnimParticle.myObj.SetActive(true);
            tmpAnimParticle.myAnimator.Play("Particle");

            // For example, full HP 800 with a value of 0.25 heals 200.
            float healAmount = tmpBattleInfo.BattleUnitList[i].myHeroData.GetFullHp() * BuffValue;
            tmpBattleInfo.BattleUnitList[i].HpPlus(healAmount);
        }
        DisableObject();
        yield return null;
    }
}
