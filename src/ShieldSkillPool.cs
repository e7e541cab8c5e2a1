/*
 * A shield skill that gives each living hero a super shield, with a value from the cost table
 * scaled by the skill item. The icon shows as playing for that many seconds before the skill
 * object disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShieldSkillPool : AbsSkillPool
{
    public GameObjectPoolManager ShieldBuffEffectPM;

    private skillIcon tmpSkillIcon;

    public override bool UseSkill(skillIcon si)
    {
        myObj.SetActive(true);
        tmpSkillIcon = si;
        tmpSkillIcon.SetPlaying();
        StartCoroutine(BuffOn());
        return true;

    }

    IEnumerator BuffOn()
    {
        BattleUnitsInfo tmpBattleInfo = Singleton<BattleManager>.GetInstance.HeroBattleUnits;

        // The same value is passed to SuperShieldOn and used as the wait in seconds, for example 4
        // × 1.25 gives 5.
        float BuffValue = costDictionary[myPoolManager.GetBuCount() - 1].Value;
        if (Singleton<DataManager>.GetInstance.CheckBattleItemHave(mySKillItem))
        {
            BuffValue *= 1 + mySKillItem.buffValue;
        }

        for (int i = 0; i < tmpBattleInfo.BattleUnitList.Count; i++)
        {
            tmpBattleInfo.BattleUnitList[i].SuperShieldOn(BuffValue);
        }

        Singleton<SoundManager>.GetInstance.buffSound.Play();

        yield return new WaitForSeconds(BuffValue);
        // The playing state clears only after the wait, so the icon stays busy for the shield's
        // duration.
        tmpSkillIcon.SetNotPlaying();

        DisableObject();
    }
}
