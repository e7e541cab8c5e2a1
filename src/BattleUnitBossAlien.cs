/*
 * Boss battle unit that grows a set of lasers as its HP falls and plays its Attack animation on a
 * timer. Init resets the renderer layer, clears old lasers, attaches the first one from
 * laserControllerPM and starts that timer. Each HP update may attach one more laser, up to one per
 * entry in laserPositions. AllBoom flashes a white cover, damages every hero unit and restores
 * defaults when the fade ends.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BattleUnitBossAlien : BattleUnit
{
    public LaserControllerPM laserControllerPM;

    public Vector3[] laserPositions;
    /// <summary>
    /// Lasers currently attached, in slot order; entry i is sent to laserPositions[i].
    /// </summary>
    List<LaserController> lcList;
    public Image FadeCutton;
    public OneShotSoundAsset boomSoundAsset;

    void AddLaser(LaserController lc)
    {
        if(lcList == null)
        {
            lcList = new List<LaserController>();
        }

        // Caps the count at laserPositions.Length, so a laser passed in past that point is not
        // attached.
        if(laserPositions.Length <= lcList.Count)
        {
            return;
        }

        lcList.Add(lc);
        lc.myObj.SetActive(true);
        // Stops any tween still bound to lc before the pooled laser is reused.
        lc.DOKill();
        lc.myTrf.SetParent(HeroTrf);
        // Each laser starts one unit above the hero and slides to its slot over one second.
        lc.myTrf.localPosition = Vector3.up;
        lc.myTrf.DOLocalMove(laserPositions[lcList.Count - 1],1f);
        lc.LaserOn(this);
    }

    void OnEnable()
    {
        ClearLaser();
    }

    void ClearLaser()
    {

        if(lcList == null)
        {
            return;
        }

        // The count is cached because each pass removes the head and shrinks the list.
        var limit = lcList.Count;
        for(int i = 0;i<limit;i++)
        {
            lcList[0].DisableObject();
            lcList.RemoveAt(0);
        }

    }

    public override void Init()
    {
        // Undoes the UI+2 layer that AllBoom sets, before base.Init runs.
        myRen.sortingLayerName = "Default";
        base.Init();
        ClearLaser();
        AddLaser(laserControllerPM.PopObject());
        StartCoroutine(UltSkill());
    }

    public override void SetHPGage()
    {
        float fullHp = myHeroData.GetFullHp();
        hpGage.SetGage(myHeroData.nowHP, fullHp);
        SetAttackSpeed();
        if (isPlayer)
            myHeroData.SaveNowHp();



        if(lcList == null)
        {
            lcList = new List<LaserController>();
        }

        // Adds a laser when the HP fraction falls below the share of slots still empty. With 4
        // positions and 1 laser the bar is 3/4, so 70% HP adds a second laser and the bar drops to
        // 2/4. At most one laser is added per call, however far HP fell.
        if(myHeroData.nowHP/fullHp <  (laserPositions.Length - lcList.Count)/(float)laserPositions.Length)
            AddLaser(laserControllerPM.PopObject());



    }

    IEnumerator UltSkill()
    {

        // The first Attack plays 11 seconds after Init, then every 7 seconds for as long as the
        // coroutine runs.
        yield return new WaitForSeconds(4f);

        while(true)
        {
            yield return new WaitForSeconds(7f);
            HeroAnimator.Play("Attack");
        }
    }

    public void AllBoom()
    {



        boomSoundAsset.Play();


        // Moves the boss renderer to the UI+2 layer at order 11 while the white cover fades; Init
        // sets it back to Default.
        myRen.sortingLayerName = "UI+2";
        myRen.sortingOrder = 11;
        FadeCutton.gameObject.SetActive(true);
        FadeCutton.color = Color.white;
        FadeCutton.DOFade(0,1f).SetEase(Ease.InQuad).OnComplete(()=>{
            FadeCutton.gameObject.SetActive(false);
            
            //값을 기본으로 한다
            SetDefault();

        });
        Singleton<BattleManager>.GetInstance.HeroBattleUnits.AllGetDamage(this,-1f, 1f, 2f);
    }

    /// <summary>
    /// Inspector button that copies cached references from bu into this unit, points the shared
    /// range component back at this unit and registers this as the pool object of its parent's
    /// BattleUnitPoolManager.
    /// </summary>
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

    [Sirenix.OdinInspector.FoldoutGroup("CopyGroup")]
    public BattleUnit bu;


}
