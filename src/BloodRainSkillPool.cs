/*
 * Implements a blood rain skill. It starts rain particles at the camera position and a looping
 * sound, then once per second damages every monster by a share of its full HP. The number of ticks
 * comes from costDictionary Value. When the ticks end it stops the rain, marks the icon not
 * playing and returns the object to its pool.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Sirenix.OdinInspector;
using System.Collections;


public class BloodRainSkillPool : AbsSkillPool
{

    public RainParticlePoolManager rainParticlePoolManager;
    skillIcon tmpSkillIcon;

    public AudioClip rainAudioClip;


    public override bool UseSkill(skillIcon si)
    {
        myObj.SetActive(true);
        tmpSkillIcon = si;  
        tmpSkillIcon.SetPlaying();
        StartCoroutine(SkillOn());

        return true;
    }

    IEnumerator SkillOn()
    {
        BattleUnitsInfo tmpBattleInfo = Singleton<BattleManager>.GetInstance.HeroBattleUnits;
        // The count is read once, so the tick count and sound length stay fixed for this cast.
        int lastCnt = myPoolManager.GetBuCount();

        rainParticlePoolManager.DoRain(Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position.GetV3Z0());


        tmpBattleInfo = Singleton<BattleManager>.GetInstance.MonsterBattleUnits;

        // Base damage is 2% of full HP per tick; owning the item raises it by buffValue.
        float damageRate = 0.02f;
        if (Singleton<DataManager>.GetInstance.CheckBattleItemHave(mySKillItem))
        {
            damageRate *= 1 + mySKillItem.buffValue;
        }

        // The sound length is the same Value that bounds the tick loop below.
        Singleton<SoundManager>.GetInstance.audioSourcePoolManager.PopObject().LoopPlay(rainAudioClip, costDictionary[lastCnt - 1].Value);

        // Value 5 gives five ticks, each after a one-second wait; at the base 2% rate each monster
        // loses 10% of its full HP in total.
        for (int i = 0; i < costDictionary[lastCnt - 1].Value; i++)
        {
            yield return new WaitForSeconds(1);
            int cnt = tmpBattleInfo.BattleUnitList.Count;

            // Damage is applied over a snapshot, so changes to BattleUnitList during GetDamage do
            // not shift this tick's targets.
            BattleUnit[] tmpArray = tmpBattleInfo.BattleUnitList.ToArray();
            for (int a = 0; a < cnt; a++)
            {
                tmpArray[a].GetDamage(tmpArray[a].myHeroData.GetFullHp() * damageRate);

            }
        }
        rainParticlePoolManager.RainOff();
        tmpSkillIcon.SetNotPlaying();
        DisableObject();
    }
}
