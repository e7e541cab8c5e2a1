/*
 * When this unit kills another, it can once per Init bring the victim back on its own side. The
 * new unit is made from the victim's hero number and level, with full HP, half alpha and a destroy
 * particle, and the victim goes back to its pool. CopyCachingDatas is an inspector button that
 * copies cached references from the unit in the bu field.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class BattleUnit28 : BattleUnit
{
    bool ablityUse;
    [FoldoutGroup("CopyGroup")]
    public BattleUnit bu;
    public override void Init()
    {
        base.Init();
        ablityUse = false;

        // An existing killEvent handler is kept, and HeroToMine is only hooked in when none is
        // set.
        if (killEvent == null)
        {
            killEvent = HeroToMine;
        }
    }

    /// <summary>
    /// The bu parameter hides the bu field, so everything here acts on the killed unit and not on
    /// the copy source.
    /// </summary>
    public void HeroToMine(BattleUnit bu)
    {
        if (myHeroData.isMonster) return;
        if (ablityUse) return;
        if (Singleton<DataDictionary>.GetInstance.MonsterDataDictionary[bu.myHeroData.myUniqueHeroNumber].isBoss) return;

        ablityUse = true;

        // The spawn takes the victim's height and this unit's x plus 2. For example, with this
        // unit at (5, 1) and the victim at (9, 3), the copy appears at (7, 3).
        Vector3 myPosi = myTrf.position;
        Vector3 targetPosi = bu.myTrf.position;
        myPosi.y = targetPosi.y;
        myPosi.x = myPosi.x + 2;

        BattleUnit tmpBU = Singleton<BattleManager>.GetInstance.MakePlayer(    bu.myHeroData.myUniqueHeroNumber,    bu.myHeroData.Level,    true);
        tmpBU.myHeroData.SetHpFull();

        tmpBU.SetHPGage();
        tmpBU.myRen.SetAlpha(0.5f);
        tmpBU.myTrf.position = myPosi;

        myMissilePoolManager.poolObject.DestroyParticle.PopObject().ActiveObject(tmpBU.myTrf.position);

        bu.PushToPoolManager();

        tmpBU.SetWalk();
    }

    [FoldoutGroup("CopyGroup")]
    [Button]
    private void CopyCachingDatas()
    {
        myPoolManager = bu.myPoolManager;
        myTrf = bu.myTrf;
        HeroTrf = bu.HeroTrf;
        MissileTrf = bu.MissileTrf;

        HeroAnimator = bu.HeroAnimator;
        myRen = bu.myRen;
        myHeroRange = bu.myHeroRange;
        // The copied range collider now reports to this unit rather than to bu.
        myHeroRange.myBattleUnit = this;
        myShadow = bu.myShadow;
        myShadowRen = bu.myShadowRen;
        hpGage = bu.hpGage;
        myMissilePoolManager = bu.myMissilePoolManager;
        Sword = bu.Sword;

        myTrf.parent.GetComponent<BattleUnitPoolManager>().poolObject = this;
    }
}
