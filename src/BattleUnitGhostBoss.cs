/*
 * Makes a boss that, every frame, throws the nearest hero to the left when that hero comes within
 * 3.5 units and isn't already under crowd control. HeroToMine replaces a given hero with a
 * half-transparent enemy of the same hero number and level, placed two units left of the boss.
 * Init shows the magic circle that OnEnable hides, starts the per-frame check and installs
 * HeroToMine as killEvent when no handler is set. CopyCachingDatas is an inspector button that
 * takes cached references from bu and makes this unit its pool's object.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class BattleUnitGhostBoss : BattleUnit
{
    /// <summary>
    /// Source unit whose cached references CopyCachingDatas copies into this one.
    /// </summary>
    [FoldoutGroup("CopyGroup")] public BattleUnit bu;
    public GameObject magicCircle;
    public OneShotSoundAsset heroFlySA;
    void OnEnable()
    {
        magicCircle.SetActive(false);
    }
    public override void Init()
    {
        base.Init();
        magicCircle.SetActive(true);
        StartCoroutine(CheckNear());
        // A killEvent already set is kept, so HeroToMine is only the default.
        if (killEvent == null)
            killEvent = HeroToMine;

    }

    IEnumerator CheckNear()
    {
        while (true)
        {
            FlyNearistTarget();
            yield return null;
        }
    }

    /// <summary>
    /// The ghost takes the boss's x minus 2 and the hero's y: with the boss at (5,1) and the hero
    /// at (2,3), the ghost lands at (3,3).
    /// </summary>
    public void HeroToMine(BattleUnit bu)
    {
        Vector3 tmpPos = myTrf.position;
        Vector3 heroPos = bu.myTrf.position;
        tmpPos.y = heroPos.y;
        tmpPos.x -= 2f;
        var newGhost = Singleton<BattleManager>.GetInstance.MakeEnemy(bu.myHeroData.myUniqueHeroNumber,bu.myHeroData.Level,false);
        // The ghost starts at a tenth of its full HP, so a full HP of 500 gives 50, and the gauge
        // is redrawn to match.
        newGhost.myHeroData.nowHP = newGhost.myHeroData.GetFullHp() * 0.1f;
        newGhost.SetHPGage();
        newGhost.myRen.SetAlpha(0.5f);
        newGhost.myTrf.position = tmpPos;

        myMissilePoolManager.poolObject.DestroyParticle.PopObject().ActiveObject(newGhost.myTrf.position);
        // The hero is returned to its pool only after its number, level and position have been
        // read.
        bu.PushToPoolManager();
        newGhost.SetWalk();
    }

    void FlyNearistTarget()
    {
        var target = Singleton<BattleManager>.GetInstance.HeroBattleUnits.GetNearestUnit(myTrf.position);

        if (target != null)
        {
            // This runs every frame, so a hero within 3.5 units is flung left once; a hero still
            // under crowd control is not flung again until it lands.
            if (target.myBattleState != HeroBattleState.CC && Vector2.Distance(myTrf.position, target.myTrf.position) < 3.5f)
            {
                heroFlySA.Play();
                target.DoCCFly(Vector3.left*4f, 8f, 1f);
            }
        }
    }

    //-------------- for copy -----------------
    [FoldoutGroup("CopyGroup")]
    [Button]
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
