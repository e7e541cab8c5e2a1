/*
 * Five seconds after Init, and again whenever the battle manager's revive delegater calls back,
 * freezes every hero whose fight type isn't Ranger, passing 10 to SetOnFreeze2. CopyCachingDatas
 * is an inspector button that copies cached references from bu and registers this unit as its
 * pool's object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleUnitGolemBoss : BattleUnit
{
    [Sirenix.OdinInspector.FoldoutGroup("CopyGroup")]
    public BattleUnit bu;
    public override void Init()
    {
        base.Init();
        
        // The callback is added on each Init, so FreezeAll also runs on revive, not just on the
        // timer.
        Singleton<BattleManager>.GetInstance.reviveDelegater.CallBackAdd(FreezeAll);
        StartCoroutine(CheckNear());
    }
    IEnumerator CheckNear()
    {
        // Runs once, not in a loop.
        yield return new WaitForSeconds(5f);
        FreezeAll();
    }
    void FreezeAll()
    {
        var heroUnits = Singleton<BattleManager>.GetInstance.HeroBattleUnits; 
        for (int i = 0; i < heroUnits.BattleUnitList.Count; i++)
        {
            // Rangers are skipped, and every other hero gets the same freeze.
            if(heroUnits.BattleUnitList[i].tmpData.myFightType!= FightType.Ranger)
            heroUnits.BattleUnitList[i].SetOnFreeze2(10f);
        }
    }
    [Sirenix.OdinInspector.FoldoutGroup("CopyGroup")]
    [Sirenix.OdinInspector.Button]
    void CopyCachingDatas()
    {
        myPoolManager = bu.myPoolManager;
        myTrf = bu.myTrf;
        HeroTrf = bu.HeroTrf;
        MissileTrf = bu.MissileTrf;
        HeroAnimator = bu.HeroAnimator;
        myRen = bu.myRen;
        myHeroRange = bu.myHeroRange;
        myHeroRange.myBattleUnit = this;
        myShadow = bu.myShadow;
        myShadowRen = bu.myShadowRen;
        hpGage = bu.hpGage;
        myMissilePoolManager = bu.myMissilePoolManager;
        Sword = bu.Sword;
        myTrf.parent.GetComponent<BattleUnitPoolManager>().poolObject = this;
    }
}
