/*
 * Makes a zombie boss that splits over and over. Init starts a 10-second countdown only when
 * CheckOnce("FirstSplit") returns true. Each countdown that ends while the battle is in the Gaming
 * state and the boss isn't dying spawns a copy at the same spot. Both units then keep 66% of the
 * current HP and jump apart vertically. Each jump ends by starting a 7-second countdown on its own
 * unit, so every copy splits again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class BattleUnitZombieBoss : BattleUnit
{
    public Sprite idleSprite;
    public Sprite readySprite;
    public Sprite jumpSprite;
    public OneShotSoundAsset jumpSoundAsset;
    [FoldoutGroup("CopyGroup")] public BattleUnit bu;
    public override void Init()
    {
        base.Init();
        if (Singleton<BattleManager>.GetInstance.CheckOnce("FirstSplit"))
            StartCoroutine(SecondCount(10f));
    }
    IEnumerator SecondCount(float second)
    {
        yield return new WaitForSeconds(second);
        // The state is checked after the wait, because the battle may end or the boss may start
        // dying during it.
        if (Singleton<BattleManager>.GetInstance.nowBattleState!= BattleState.Gaming||myBattleState == HeroBattleState.Deading)
            yield break;
        DoDivision();
    }
    void DoDivision()
    {
        StartCoroutine(DoJump(2));
        // The copy reads this unit's HP before it is cut at the next step, so both get 66% of the
        // same value: 300 HP becomes 198 each.
        var newBu = Singleton<BattleManager>.GetInstance.MakeEnemy(myHeroData.myUniqueHeroNumber, myHeroData.Level, true);
        newBu.myTrf.position = myTrf.position;
        newBu.myHeroData.nowHP = myHeroData.nowHP * 0.66f;
        newBu.SetHPGage();

        myHeroData.nowHP = myHeroData.nowHP * 0.66f;
        SetHPGage();
        // The cast needs MakeEnemy to return a BattleUnitZombieBoss for this hero number. The
        // coroutine runs on the copy, so it stops with that unit.
        newBu.StartCoroutine(((BattleUnitZombieBoss)newBu).DoJump(-2));

    }
    public IEnumerator DoJump(float Y)
    {
        if (Singleton<BattleManager>.GetInstance.nowBattleState != BattleState.Gaming || myBattleState == HeroBattleState.Deading)
            yield break;
        // Crowd control holds the unit while it jumps. The animator is off so the sprite swaps
        // below show, and both are restored after the jump lands.
        SetCC();
        HeroAnimator.enabled = false;
        //shake
        myRen.sprite = readySprite;
        yield return HeroTrf.DOShakePosition(2f, 0.2f).WaitForCompletion();
        myRen.sprite = jumpSprite;
        jumpSoundAsset.Play();
        // Relative jump of Y units, reaching height 2 in 0.5 s. With the 2 s shake before it, each
        // cycle takes 9.5 s with the following 7 s wait.
        yield return myTrf.DOJump(Vector3.up * Y, 2f, 1, 0.5f).SetEase(Ease.Linear).SetRelative().WaitForCompletion();
        HeroAnimator.enabled = true;
        OffCC();
        StartCoroutine(SecondCount(7f));
    }
    //-------------- for copy -----------------
    [FoldoutGroup("CopyGroup")]
    [Button]
    void CopyDatas()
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
