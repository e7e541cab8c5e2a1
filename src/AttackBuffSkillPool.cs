/*
 * Implements an attack buff skill. UseSkill shows the object, marks the icon as playing and starts
 * a coroutine that adds an attack buff for every hero unit. That coroutine pops one pooled effect
 * per hero unit, parents it to that unit and records it in genObjs. After three seconds it returns
 * every effect, removes the buff with the same value it added, clears the icon and returns itself
 * to its pool.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Sirenix.OdinInspector;
using System.Collections;

public class AttackBuffSkillPool : AbsSkillPool
{


    public GameObjectPoolManager AttackBuffEffectPM;
    skillIcon tmpSkillIcon;
    public List<GameObjectPool> genObjs;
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

        // Takes the value for the current count; owning the skill item scales it, so 0.2 with
        // buffValue 0.5 becomes 0.2 × 1.5 = 0.3.
        float BuffValue = costDictionary[myPoolManager.GetBuCount() - 1].Value;
        
        
        if (Singleton<DataManager>.GetInstance.CheckBattleItemHave(mySKillItem))
        {
            BuffValue *= 1 + mySKillItem.buffValue;
        }

        int cnt = tmpBattleInfo.BattleUnitList.Count;
        for (int i = 0; i < cnt; i++)
        {
            GameObjectPool tmpPool = AttackBuffEffectPM.PopObject();
            tmpPool.myObj.SetActive(true);

            tmpPool.myTrf.position = tmpBattleInfo.BattleUnitList[i].myShadow.transform.position;

            tmpPool.myTrf.SetParent(tmpBattleInfo.BattleUnitList[i].myTrf);
            genObjs.Add(tmpPool);
        }

        Singleton<BattleManager>.GetInstance.heroBuffInformations.AddBuffInformation(FightType.All, StatType.Atk, BuffValue);

        Singleton<SoundManager>.GetInstance.buffSound.Play();
        yield return new WaitForSeconds(3);
        int genObjCnt = genObjs.Count;

        for (int i = 0; i< genObjCnt; i++)
        {
            // Element 0 is taken each pass, so the loop runs genObjCnt times over a shrinking list
            // and leaves it empty.
            genObjs[0].DisableObject();
            genObjs.RemoveAt(0);
        }

        // Passes the same BuffValue that was added, including the item bonus.
        Singleton<BattleManager>.GetInstance.heroBuffInformations.RemoveBuffInformation(FightType.All, StatType.Atk, BuffValue);
                tmpSkillIcon.SetNotPlaying();
        DisableObject();
    }


}
