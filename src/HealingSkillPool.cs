/*
 * A healing skill that restores each living hero by a fraction of full HP, taken from the cost
 * table by unit count. It plays an effect and a sound on every hero and then disables itself in
 * the same frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealingSkillPool : AbsSkillPool
{
    public AnimationParticlePoolManager HealingEffectPM;

    public override bool UseSkill(skillIcon si)
    {
        myObj.SetActive(true);
        StartCoroutine(BuffOn());
        return true;
    }

    IEnumerator BuffOn()
    {
        BattleUnitsInfo tmpBattleInfo = Singleton<BattleManager>.GetInstance.HeroBattleUnits;
        // The count is taken once, so the loop covers the heroes present when the skill starts.
        int Count = tmpBattleInfo.BattleUnitList.Count;

        // Fraction of full HP to restore, scaled by the skill item when owned.
        float BuffValue = costDictionary[myPoolManager.GetBuCount() - 1].Value;
        if (Singleton<DataManager>.GetInstance.CheckBattleItemHave(mySKillItem))
        {
            BuffValue *= 1 + mySKillItem.buffValue;
        }

        for (int i = 0; i < Count; i++)
        {
            AnimationParticlePool tmpAnimParticle = HealingEffectPM.PopObject();
            // The effect is parented to the hero 0.6 units above its origin, so it follows the
            // hero.
            tmpAnimParticle.myTrf.SetParent(tmpBattleInfo.BattleUnitList[i].myTrf);
            tmpAnimParticle.myTrf.localPosition = Vector3.up * 0.6f;
            tmpAnimParticle.myObj.SetActive(true);
            tmpAnimParticle.myAnimator.Play("Particle");

            // For example, full HP 1000 with a value of 0.2 heals 200.
            float healAmount = tmpBattleInfo.BattleUnitList[i].myHeroData.GetFullHp() * BuffValue;
            tmpBattleInfo.BattleUnitList[i].HpPlus(healAmount);
            Singleton<SoundManager>.GetInstance.healSound.Play();
        }
        DisableObject();
        yield return null;
    }
}
