/*
 * Runs one pooled battle unit, either a hero or a monster on either side, from setup to death and
 * return to its pool. An Init method fills myHeroData and tmpData. SetWalk then hands movement to
 * Update, which steers toward the nearest opponent each frame. DetectEenemy switches the unit to
 * attacking, and MakeBubble (missiles) or AttackNear (melee) hurt AttackTarget through its
 * GetDamage. GetDamage applies buffs, shields and runes and calls SetDead at zero HP; SetDead may
 * revive the unit, or else settles win and reward checks and ends in DeathFly or
 * PushToPoolManager. myBattleState gates nearly every step, and the stun and shield counters let
 * overlapping effects stack under one visual each.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using JacobGames.SuperInvoke;
using Pathfinding;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

/// <summary>
/// Units compare by their HeroData Level, so sorting a list of them puts lower levels first.
/// </summary>
public class BattleUnit : MonoBehaviour, System.IComparable<BattleUnit>
{
    /// <summary>
    /// The pool this unit is returned to at the end of PushToPoolManager.
    /// </summary>
    public BattleUnitPoolManager myPoolManager;
    public SortingGroup mySortingGroup;

    //해당 유닛의 히어로 저장 넘버.
    public int myHeroHaveDataNumber;

    //해당 유닛의 위치.
    public Transform myTrf;
    /// <summary>
    /// HeroTrf is the sprite root that SetLeft and SetRight mirror, DeathFly spins and DoCCFly
    /// rotates. Effects and damage fonts are placed at its position. Its local offset comes from
    /// InputBuInformations.
    /// </summary>
    public Transform HeroTrf;
    public Transform HeroTrf2;

    /// <summary>
    /// Missiles start here, except for the player-side unit whose unique number is 32, which spawns
    /// them above its target (see PopMyMissile).
    /// </summary>
    public Transform MissileTrf;
    //해당 유닛의 HeroData.
    public HeroData myHeroData;
    //Ai참조.
    public AIPath myAIPath;
    //히어로 애니메이터
    public Animator HeroAnimator;
    /// <summary>
    /// Most methods check this state first: Deading blocks damage, Walking enables Update's
    /// steering, and Attacking is required for hits and for SetAttackSpeed to change the animator.
    /// </summary>
    public HeroBattleState myBattleState;
    public SpriteRenderer myRen;
    public float hittableRadius = 0.4f;
    public EnemySearcher myHeroRange;
    public float tmpDistance;
    public bool isPlayer = true;

    /// <summary>
    /// Facing flag. It also sets the horizontal push when the RVO controller is locked, and
    /// DeathFly throws the corpse the opposite way.
    /// </summary>
    public bool isRight = true;
    private float tmpFloatBuff = 1.1f;
    //#기본 속도
    public float WalkSpeed = 3f;

    //타입
    private bool counterType;

    public GameObject myShadow;
    public SpriteRenderer myShadowRen;

    public HeroBasicData tmpData;

    //부활 반지 사용했는지 체크.
    private bool isRevieRingUse;

    public skillIcon mySkillBtn;

    public Gage hpGage;

    public BattleUnit lastAttacker;

    //깜박이는 모션이 켜졌는가
    private bool flashOn;

    //공격당했을때 깜박이고나서의 딜레이 쿨타임.
    private bool coolDown;

    /// <summary>
    /// The freeze particle popped by SetOnFreeze or SetOnFreeze2, kept so MeltFreeze can disable
    /// it.
    /// </summary>
    private AbsParticlePool freezeParticle;

    private bool isFreeze;

    /// <summary>
    /// Number of pending StunOff invokes; the unit stays stunned until it drops back to zero.
    /// </summary>
    public int stunCount;
    private GameObjectPool stunObj;

    //보호막 쓰고 있냐 체크.
    public int superShieldCount;
    public AnimationParticle2Pool superShieldObj;
    /// <summary>
    /// One SuperShieldOff coroutine per SuperShieldOn call. superShieldCount counts the same
    /// running shields, and DisactiveObjects uses this list to stop them early.
    /// </summary>
    public List<Coroutine> superShieldCors;

    public int superShield2Count;
    public AnimationParticle2Pool superShieldObj2;
    /// <summary>
    /// Same bookkeeping as the first shield, for SuperShield2On and SuperShield2Off.
    /// </summary>
    public List<Coroutine> superShield2Cors;

    /// <summary>
    /// killEvent receives the dying unit when this unit lands a killing blow that ends in a death
    /// fly.
    /// </summary>
    public delegate void BattleUnitEvent(BattleUnit bu);

    //유닛 사냥 이벤트
    public BattleUnitEvent killEvent;

    //죽었을때 굴러감.
    private Coroutine deathFly;
    /// <summary>
    /// isBlockChecking stops Update from starting a second BlockCheckingC while one is running.
    /// </summary>
    private bool isBlockChecking;
    private Coroutine blockCheckingCor;
    /// <summary>
    /// In DeathFly the corpse spins at 1080 degrees per second (three turns) and flies at 12 units
    /// per second.
    /// </summary>
    private float deadRotSpeed = 1080f;
    private float deadFlySpeed = 12;

    /// <summary>
    /// AttackTarget is set only by DetectEenemy. FollowTarget is recomputed each frame by
    /// SetFollowTarget while walking.
    /// </summary>
    public BattleUnit AttackTarget;
    public BattleUnit FollowTarget;
    /// <summary>
    /// When set, PopMyMissile takes each missile from a random pool instead of
    /// myMissilePoolManager.
    /// </summary>
    public bool isRandomShot;

    public MissilePoolManager myMissilePoolManager;

    /// <summary>
    /// While true, the first landed attack invokes unityEvent once and clears the flag
    /// (FirstAttackChecker).
    /// </summary>
    [System.NonSerialized]
    public bool isFirstAttack;

    public UnityEvent unityEvent;

    public GameObject Sword;
    /// <summary>
    /// Optional melee effect pool. AttackNear places its particle at the target because the
    /// rotating hero sprite cannot parent it.
    /// </summary>
    public AbsParticlePoolManager AttackNearParticlePoolManager;

    public bool useSpecialSound;
    /// <summary>
    /// The Odin inspector shows the special sound field only when useSpecialSound is ticked.
    /// </summary>
    [ShowIf("useSpecialSound", true)]
    public OneShotSoundAsset specialAttackNearSound;

    /// <summary>
    /// Holds the HealingAbility coroutine so SetDead and PushToPoolManager can stop it.
    /// </summary>
    private Coroutine SpecialAbilityCor;
    /// <summary>
    /// Cached wait reused by every HealingAbility tick, so no new wait object is made each loop.
    /// </summary>
    private WaitForSeconds ws5f = new WaitForSeconds(0.5f);

    private bool isObstacleOn;
    /// <summary>
    /// The pooled wall placed by DoObstacleOn. isObstacleOn guarantees at most one per unit.
    /// </summary>
    private TempWall myTempWall;
    private Vector3 flyDir = new Vector3(0.7f, 0.7f, 0);
    /// <summary>
    /// -1 means no AIPath radius has been saved yet. BlockCheckingC stores the real radius here
    /// before zeroing it, and SetWalk restores it.
    /// </summary>
    float radiusSaver = -1;
    public int CompareTo(BattleUnit obj)
    {
        if (obj.myHeroData.Level > this.myHeroData.Level)
            return -1;
        else if (obj.myHeroData.Level < this.myHeroData.Level)
            return 1;
        else
            return 0;
    }

    /// <summary>
    /// Each side gets its own layer (11 or 13). The Init methods set it before Init runs.
    /// </summary>
    public void SetPlayerLayer()
    {
        gameObject.layer = 11;
    }

    public void SetEnemyLayer()
    {
        gameObject.layer = 13;
    }

    public void ShadowOn()
    {
        if (myShadow != null)
            myShadow.SetActive(true);
    }

    public void ShadowOff()
    {
        if (myShadow != null)
            myShadow.SetActive(false);
    }

    public void InputBuInformations(HeroBasicData heroBasicData)
    {
        // Copies per-character pivots and gauge size from the data onto child transforms. Only
        // Ranger types get a missile pool, taken by index from PoolingManager. Init later replaces
        // tmpData from the data tables when the unique number is within range.
        this.tmpData = heroBasicData;

        this.HeroTrf.localPosition = heroBasicData.battleUnitInformations.heroPivot;
        this.HeroTrf2.localPosition = heroBasicData.battleUnitInformations.heroPivot2;
        this.MissileTrf.localPosition = heroBasicData.battleUnitInformations.missilePivot;
        this.myShadow.transform.localPosition = heroBasicData.battleUnitInformations.shadowPivot;
        this.hpGage.GageTrf.localPosition = heroBasicData.battleUnitInformations.hpGagePivot;
        this.hpGage.GageTrf.localScale = heroBasicData.battleUnitInformations.hpGageSize;
        if (this.tmpData.myFightType == FightType.Ranger)
        {
            myMissilePoolManager = PoolingManager.GetInstance.MissilePoolManagers[
                heroBasicData.battleUnitInformations.myMissileNum];
        }

        HeroAnimator.runtimeAnimatorController = heroBasicData.battleUnitInformations.myAnim;
    }

    //회전구현용 수정.1
    public virtual void Init()
    {
        // Resets per-life state: flash colour, alpha, counter flag and the one-time revive.
        // tmpData is reloaded from the hero table for player units or the monster table otherwise.
        // An out-of-range unique number leaves the previous tmpData in place.
        ShadowOn();
        this.gameObject.SetActive(true);
        // SetHPGage also saves player HP, so myHeroData must already be assigned when Init is
        // called.
        SetHPGage();
        counterType = false;
        isRevieRingUse = false;
        myRen.color = Color.white;
        myRen.material.SetColor("_FlashColor", Color.white);
        myRen.SetAlpha(1);

        if (isPlayer)
        {
            if (myHeroData.myUniqueHeroNumber < DataDictionary.GetInstance.HeroDataDictionary.Length)
                tmpData = DataDictionary.GetInstance.HeroDataDictionary[myHeroData.myUniqueHeroNumber];
        }
        else
        {
            if (myHeroData.myUniqueHeroNumber < DataDictionary.GetInstance.MonsterDataDictionary.Length)
                tmpData = DataDictionary.GetInstance.MonsterDataDictionary[myHeroData.myUniqueHeroNumber];
        }
    }

    public void InitSpecialAbility()
    {
        // Heal starts a regeneration loop, Count turns on damage reflection in GetDamage, and Buff
        // adds a side-wide entry. RemoveMyBuff takes that entry off again at death or when pooled.
        if (tmpData.isHaveSpecialAbility)
        {
            if (tmpData.mySpecialAbility == AbilityType.Heal)
            {
                SpecialAbilityCor = StartCoroutine(HealingAbility());
            }
            else if (tmpData.mySpecialAbility == AbilityType.Count)
            {
                counterType = true;
            }
            else if (tmpData.mySpecialAbility == AbilityType.Buff)
            {
                if (this.isPlayer)
                {
                    BattleManager.GetInstance.heroBuffInformations.AddBuffInformation(tmpData);
                }
                else
                {
                    BattleManager.GetInstance.monsterBuffInformations.AddBuffInformation(tmpData);
                }
            }
        }
    }

    public void PushToPoolManager()
    {
        // DisactiveObjects runs first so stun and shield visuals and their counters are cleared
        // before StopAllCoroutines removes the shield timers.
        ShadowOff();
        DisactiveObjects();
        DoObstacleOff();
        myTrf.parent = null;
        myTrf.localScale = Vector3.one;
        SetDefault();
        // Stopping the coroutines stops the timed buffs too, so they end here.
        timeBuffEnd?.Invoke();
        timeBuffEnd = null;
        StopAllCoroutines();
        gameObject.SetActive(false);
        // myPoolManager.PushObject is called only after the object is deactivated and reset.
        HeroTrf.eulerAngles = Vector2.one;

        myPoolManager.PushObject(this);

        // SetDead already removed the buff of units in the Deading state. Only units pooled while
        // alive in a battle room remove it here.
        if (GameManager.GetInstance.nowRoomState == RoomState.BattleRoom)
        {
            if (myBattleState != HeroBattleState.Deading)
            {
                RemoveMyBuff();
            }
        }

        if (SpecialAbilityCor != null)
        {
            StopCoroutine(SpecialAbilityCor);
        }
    }

    //플레이어에게 소지된 히어로를 배치할 경우. (0728 string to int 수정 )
    public void InitPlayerByHaveNum(int haveDataNumber)
    {
        // Binds the unit to the owned hero record at this index and stores a back-reference to the
        // unit in that record. It then adds the hero's skill button, which SetDead removes when an
        // owned hero dies.
        isPlayer = true;
        myHeroHaveDataNumber = haveDataNumber;
        myHeroData = DataManager.GetInstance.myHaveHeroes[myHeroHaveDataNumber];
        DataManager.GetInstance.myHaveHeroes[myHeroHaveDataNumber].myBattleHero = this;
        SetPlayerLayer();
        isPlayer = true;
        Init();
        BattleManager.GetInstance.skillController.AddSkillBtn(this);
    }

    public void InitEnemyMonster(int uniqueNumber, int Level)
    {
        // Writes the monster's level and number into the existing myHeroData and fills its HP.
        // myHeroHaveDataNumber -1 marks it as not an owned hero.
        isPlayer = false;
        myHeroData.Level = Level;
        myHeroData.isMonster = true;
        myHeroHaveDataNumber = -1;
        myHeroData.myUniqueHeroNumber = uniqueNumber;
        myHeroData.SetHpFull();
        SetEnemyLayer();
        isPlayer = false;
        Init();
    }

    public void InitPlayerMonster(int uniqueNumber, int Level)
    {
        // A monster fighting on the player side: it gets the player layer and player-side buff
        // tables, but isMonster keeps SetDead from recording a hero death or removing a skill
        // button.
        isPlayer = true;
        myHeroData.Level = Level;
        myHeroData.isMonster = true;
        myHeroHaveDataNumber = -1;
        myHeroData.myUniqueHeroNumber = uniqueNumber;
        myHeroData.SetHpFull();
        SetPlayerLayer();
        isPlayer = true;
        Init();
    }

    public virtual void SetHPGage()
    {
        // Attack speed is refreshed on every HP change because the Berserker rune and hero 30
        // scale attack speed with missing HP.
        hpGage.SetGage(myHeroData.nowHP, myHeroData.GetFullHp());
        SetAttackSpeed();

        if (isPlayer)
        {
            myHeroData.SaveNowHp();
        }
    }

    private float GetTotalBuffValue(StatType statType)
    {
        // Side-wide buff from the unit's own team table plus its personal buff; GetDamage uses
        // this for defence.
        if (isPlayer)
        {
            return BattleManager.GetInstance.heroBuffInformations.GetBuffValue(myHeroData.GetMyBasicData(), statType) +
                   myHeroData.GetBuffValue(statType);
        }
        else
        {
            return BattleManager.GetInstance.monsterBuffInformations.GetBuffValue(myHeroData.GetMyBasicData(),
                statType) + myHeroData.GetBuffValue(statType);
        }
    }

    //체력 감소에 대한.
    public float GetDamage(BattleUnit attackerUnit, float SpecialDamage = -1f, float divide = 1,
        float mul2 = 1)
    {
        // With SpecialDamage left at -1 the hit uses the attacker's attack stat; otherwise it uses
        // the given value. Example: attack 100, attacker side Atk buff 0.2, compatibility 0.1,
        // defender Def 0.25 gives 100 × 1.3 × 0.75 = 97.5. A player defender with HP buff 0.5 cuts
        // that to 65. Returns 0 when this unit is dying or the battle is not in play.
        float value = 0;
        if (this.myBattleState != HeroBattleState.Deading && BattleManager.GetInstance.nowBattleState == BattleState.Gaming
        )
        {
            if (SpecialDamage == -1f)
            {
                value = DataDictionary.GetInstance.GetAttackStat(attackerUnit.myHeroData);
            }
            else
            {
                value = SpecialDamage;
            }

            float mul = 1;
            // The attacker's buff comes from the opposite side's table. When this unit is a
            // player, the attacker is on the monster side.
            if (isPlayer)
            {
                mul = 1 + BattleManager.GetInstance.monsterBuffInformations.GetBuffValue(
                          attackerUnit.myHeroData.GetMyBasicData(),
                          StatType.Atk) +
                      attackerUnit.myHeroData.GetBuffValue(StatType.Atk) +
                      attackerUnit.myHeroData.GetComparibilityValue(tmpData.myFightType);
            }
            else
            {
                mul = 1 + BattleManager.GetInstance.heroBuffInformations.GetBuffValue(
                          attackerUnit.myHeroData.GetMyBasicData(),
                          StatType.Atk) +
                      attackerUnit.myHeroData.GetBuffValue(StatType.Atk) +
                      attackerUnit.myHeroData.GetComparibilityValue(tmpData.myFightType);
            }

            //체력비례 공격력.수정
            if (attackerUnit.myHeroData.specialRuneHashSets.Contains("Berserker2"))
            {
                // The Berserker2 rune scales damage by 1 plus the attacker's missing HP fraction.
                // At 40% HP the factor is 1 + 0.6 = 1.6, so 97.5 becomes 156.
                float fullHp = attackerUnit.myHeroData.GetFullHp();
                value = value * mul * mul2 * (1 - GetTotalBuffValue(StatType.Def)) *
                        (1 + (fullHp - attackerUnit.myHeroData.nowHP) / fullHp) / divide;
            }
            else
            {
                value = value * mul * mul2 * (1 - GetTotalBuffValue(StatType.Def)) / divide;
            }

            if (isPlayer)
            {
                var hpBuff = BattleManager.GetInstance.heroBuffInformations.GetBuffValue(
                    this.myHeroData.GetMyBasicData(),
                    StatType.HP);

                // value × fullHp / (fullHp × (1 + hpBuff)) divides the damage by 1 + hpBuff, as if
                // max HP were raised by the buff. A zero buff skips the step.
                if (hpBuff != 0)
                {
                    var fullHp = this.myHeroData.GetFullHp();
                    value = value * fullHp / (fullHp * (1 + hpBuff));
                }
            }

            // isSpecialShield keeps a hit from spawning more than one shield particle when several
            // protections fire.
            bool isSpecialShield = false;

            // Each active shield type multiplies damage by 0.2; with both active, 97.5 × 0.04 =
            // 3.9.
            if (superShieldCount > 0)
            {
                isSpecialShield = true;
                PoolingManager.GetInstance.shieldParticlePoolManager.PopObject().ActiveObject(HeroTrf);
                value *= 0.2f;
            }

            if (superShield2Count > 0)
            {
                if (!isSpecialShield)
                {
                    PoolingManager.GetInstance.shieldParticlePoolManager.PopObject().ActiveObject(HeroTrf);
                }

                value *= 0.2f;
            }

            if (!myHeroData.isMonster)
            {
                // Owned hero 29 has a GetPercentBool(0.1f) roll to take no damage from this hit.
                if (myHeroData.myUniqueHeroNumber == 29)
                {
                    if (MyExtensions.GetPercentBool(0.1f))
                    {
                        if (!isSpecialShield)
                        {
                            PoolingManager.GetInstance.shieldParticlePoolManager.PopObject().ActiveObject(HeroTrf);
                        }

                        value = 0;
                    }
                }
            }

            SpriteFlashOn();

            // HP is lowered before the damage font is shown, so the font shows the final value
            // after all reductions.
            myHeroData.HpValuePlus(-value);
            DamageFont tmpDF = PoolingManager.GetInstance.damageFontPoolManager.PopObject();
            tmpDF.myTrf.position = HeroTrf.position;
            tmpDF.DamageFontJump(value, isPlayer);
            // The reflected hit passes value/10 as SpecialDamage. Since that is not -1, a counter
            // unit struck by a reflection does not reflect again, so two counter units cannot
            // loop. Example: 97.5 taken sends 9.75 back.
            if (counterType && SpecialDamage == -1)
            {
                attackerUnit.GetDamage(this, value / 10f, 1, 1);
            }

            // Death is detected only when nowHP equals exactly zero. SetDead runs only while the
            // opposing side still lists units.
            if (myHeroData.nowHP == 0f)
            {
                //적 유닛수 검사.
                if (isPlayer)
                {
                    if (BattleManager.GetInstance.MonsterBattleUnits.BattleUnitList.Count > 0)
                    {
                        //누가 죽였는가.
                        SetDead(attackerUnit);
                    }
                }
                else
                {
                    //플레이어 유닛이 0이 아닌 상황에만 strike
                    if (BattleManager.GetInstance.HeroBattleUnits.BattleUnitList.Count > 0)
                    {
                        SetDead(attackerUnit);
                    }
                }
            }


            // The gauge is refreshed after a possible SetDead; a revive inside SetDead has already
            // raised HP by then.
            SetHPGage();
            // Rune procs need an ordinary hit (SpecialDamage -1, divide 1) on a unit that did not
            // die. Splash and bonus-money hits pass a special damage value, so they never chain
            // into more procs.
            if (SpecialDamage == -1f && divide == 1 && myBattleState!=HeroBattleState.Deading)
            {
                int runeCount = attackerUnit.myHeroData.damageAbilitys.Count;
                // DoSplash and the float DoBoom attribute their extra hits to this stored
                // attacker.
                lastAttacker = attackerUnit;
                for (int i = 0; i < runeCount; i++)
                {
                    // Each damage ability of the attacker rolls on its own. A Percentage of 1
                    // always passes, because Random.Range with floats can return 1 and the test is
                    // <=.
                    float tmpP = Random.Range(0.0f, 1.0f);
                    if (tmpP <= attackerUnit.myHeroData.damageAbilitys[i].Percentage)
                    {
                        //0918
                        if (attackerUnit.myHeroData.damageAbilitys[i].MethodName == "DoSplash")
                        {
                            // Splash takes the ability Value as its radius and half of this hit's
                            // final damage, 48.75 for the 97.5 example.
                            DoSplash(attackerUnit.myHeroData.damageAbilitys[i].Value, value / 2f);
                        }
                        else if (attackerUnit.myHeroData.damageAbilitys[i].MethodName == "GetBonusMoney")
                        {
                            // SendMessage calls the named method on this (damaged) unit's
                            // GameObject. Bonus money gets a random amount from 1 to 10.
                            SendMessage(attackerUnit.myHeroData.damageAbilitys[i].MethodName,
                                Random.Range(1f, 10f));
                        }
                        else
                        {
                            // Other abilities pass their stored Value to the method of that name
                            // on the damaged unit, such as SetOnFreeze or StunOn taking a float
                            // duration.
                            SendMessage(attackerUnit.myHeroData.damageAbilitys[i].MethodName,
                                attackerUnit.myHeroData.damageAbilitys[i].Value);
                        }
                    }
                }
            }
        }

        return value;
    }


    //Damagefont에 source 케릭터가없을때.
    public void GetDamage(float damageValue)
    {
        // Raw damage with no source: no buffs, defence, shields, counter or runes apply, and a
        // resulting death has no killer, so no killEvent or retargeting follows.
        if (this.myBattleState != HeroBattleState.Deading && BattleManager.GetInstance.nowBattleState == BattleState.Gaming)
        {
            SpriteFlashOn();
            myHeroData.HpValuePlus(-damageValue);
            SetHPGage();
            //순서 주의바람
            DamageFont tmpDF = PoolingManager.GetInstance.damageFontPoolManager.PopObject();
            tmpDF.myTrf.position = HeroTrf.position;
            tmpDF.DamageFontJump(damageValue, isPlayer);

            if (myHeroData.nowHP == 0f)
            {
                //적 유닛수 검사.
                if (isPlayer)
                {
                    if (BattleManager.GetInstance.MonsterBattleUnits.BattleUnitList.Count > 0)
                    {
                        SetDead(null);
                    }
                }
                else
                {
                    if (BattleManager.GetInstance.HeroBattleUnits.BattleUnitList.Count > 0)
                    {
                        SetDead(null);
                    }
                }
            }
        }
    }

    public void GetDamageNoFont(float damageValue)
    {
        // Same as the single-value GetDamage but without a damage font.
        if (this.myBattleState != HeroBattleState.Deading && BattleManager.GetInstance.nowBattleState == BattleState.Gaming)
        {
            SpriteFlashOn();
            myHeroData.HpValuePlus(-damageValue);
            SetHPGage();

            if (myHeroData.nowHP == 0f)
            {
                //적 유닛수 검사.
                if (isPlayer)
                {
                    if (BattleManager.GetInstance.MonsterBattleUnits.BattleUnitList.Count > 0)
                    {
                        SetDead(null);
                    }
                }
                else
                {
                    if (BattleManager.GetInstance.HeroBattleUnits.BattleUnitList.Count > 0)
                    {
                        SetDead(null);
                    }
                }
            }
        }
    }

    //유닛에 힐이 필요해질 경우.
    public void HpPlus(float Value)
    {

        // Heals with no battle-state check and shows a healing font. HP limits are left to
        // HpValuePlus.
        DamageFont tmpDF = PoolingManager.GetInstance.healingFontPoolManager.PopObject();
        tmpDF.myTrf.position = HeroTrf.position;
        tmpDF.HealingFontAni(Value);
        myHeroData.HpValuePlus(Value);
        SetHPGage();
    }

    /// <summary>
    /// When myHeroRange finds no enemy, the unit goes back to walking. Otherwise the searcher is
    /// expected to set AttackTarget.
    /// </summary>
    public void CheckEnemy()
    {
        //AttackTarget 세팅 해줌
        if (!myHeroRange.SearchAnotherEnemy())
        {
            SetWalk();
        }
    }


    /// <summary>
    /// A hit flashes the sprite white for 0.1 s, then a 0.1 s cooldown follows. Hits at t = 0.05 or
    /// 0.15 add no new flash, and the next flash can start from t = 0.2.
    /// </summary>
    public void SpriteFlashOn()
    {
        if (!coolDown && !flashOn)
        {
            flashOn = true;
            myRen.material.SetFloat("_FlashAmount", 1);

            Invoke("SpriteFlashOff", 0.1f);
        }
    }

    public void SpriteFlashOff()
    {
        if (flashOn)
        {
            flashOn = false;
            myRen.material.SetFloat("_FlashAmount", 0f);
            coolDownOn();
        }
    }

    //0908. 쿨타임 체킹 용.

    public void coolDownOn()
    {
        // Started by SpriteFlashOff so flashes cannot chain back to back under rapid hits.
        coolDown = true;
        Invoke("coolDownOff", 0.1f);
    }

    public void coolDownOff()
    {
        if (coolDown)
        {
            coolDown = false;
        }
    }




    //이미지 전체 회전용.
    public void SetLeft()
    {
        // A 180-degree Y rotation mirrors the sprite. isSpirteRight says which way the art faces,
        // so the rotation needed for "left" depends on it.
        isRight = false;
        if (tmpData.isSpirteRight)
        {
            HeroTrf.localEulerAngles = Vector3.up * 180;
        }
        else
        {
            HeroTrf.localEulerAngles = Vector3.zero;
        }
    }

    public void SetRight()
    {
        isRight = true;
        if (tmpData.isSpirteRight)
        {
            HeroTrf.localEulerAngles = Vector3.zero;
        }
        else
        {
            HeroTrf.localEulerAngles = Vector3.up * 180;
        }
    }

    //0928 Courtner2 Rune.

    public void GetBonusMoney(float value)
    {
        // The float amount is truncated, so 7.8 gives 7 coins.
        PoolingManager.GetInstance.coinParticlePoolManager.CoinsJump(HeroTrf, (int)value, 1, true);
    }

    public void SetOnFreeze(float freezeTime)
    {
        // A unit that is already frozen ignores new freezes, so a second freeze neither extends
        // nor restarts the timer.
        if (!isFreeze)
        {
            isFreeze = true;
            freezeParticle = PoolingManager.GetInstance.freezeParticlePoolManager.PopObject();
            freezeParticle.DoPlay();
            freezeParticle.myTrf.position = myShadow.transform.position;
            Invoke("SetOffFreeze", freezeTime);
            SetCC();
            SoundManager.GetInstance.BeIceSound.Play();
        }
    }

    /// <summary>
    /// Same as SetOnFreeze with the stone particle pool and stone sound; it shares isFreeze, so the
    /// two cannot overlap.
    /// </summary>
    public void SetOnFreeze2(float freezeTime)
    {
        if (!isFreeze)
        {
            isFreeze = true;
            freezeParticle = PoolingManager.GetInstance.freezeStoneParticlePoolManager.PopObject();
            freezeParticle.DoPlay();
            freezeParticle.myTrf.position = myShadow.transform.position;
            Invoke("SetOffFreeze", freezeTime);
            SetCC();
            SoundManager.GetInstance.BeStoneSound.Play();
        }
    }

    //0824.
    public void SetOffFreeze()
    {
        //0919. 
        MeltFreeze();

        // Thaws the effect, but crowd control ends only when no stun is still counted.
        if (isFreeze)
        {
            isFreeze = false;
            if (stunCount == 0)
            {
                OffCC();
            }
        }
    }

    public void OffCC()
    {
        // Resumes action through CheckEnemy, which picks attacking or walking, only when the unit
        // is neither frozen nor stunned.
        if (!isFreeze)
        {
            if (stunCount == 0)
            {
                CheckEnemy();
            }
        }
    }

    public void StunOn(float freezeTime)
    {
        // Only the first stun shows the icon and enters CC. Stuns of 2 s at t = 0 and 1 s at t =
        // 0.5 raise the count to 2; it drops to 1 at t = 1.5 and to 0 at t = 2, when the stun
        // ends.
        if (stunCount == 0)
        {
            stunObj = PoolingManager.GetInstance.stunParticlePoolManager.PopObject();
            // Subtracting the gauge's local x puts the icon above the unit's pivot rather than
            // over the offset gauge.
            stunObj.myTrf.position = hpGage.transform.position + Vector3.left * hpGage.transform.localPosition.x;
            stunObj.myObj.SetActive(true);
            SetCC();
        }
        stunCount++;
        Invoke("StunOff", freezeTime);
    }

    private void StunOff()
    {
        if (stunCount > 0)
        {
            stunCount--;
            if (stunCount == 0)
            {
                StunOfff();
            }
        }
    }

    /// <summary>
    /// Forces the count to zero, so StunOff calls still pending from Invoke find zero and do
    /// nothing.
    /// </summary>
    private void StunOfff()
    {
        if (stunObj != null)
        {
            stunObj.DisableObject();
        }
        stunCount = 0;
        OffCC();
    }

    //0919
    public void SuperShieldOn(float shieldOnTime)
    {
        // Shields stack like stuns: the effect is shown on the first call, and each call adds its
        // own timer coroutine. Zeroing the world rotation keeps the effect upright when HeroTrf is
        // mirrored.
        if (superShieldCount == 0)
        {
            superShieldObj = PoolingManager.GetInstance.ShieldBuffEffectPM.PopObject();
            superShieldObj.ActiveObject(HeroTrf);
            superShieldObj.myTrf.eulerAngles = Vector2.zero;
        }
        superShieldCount++;
        if (superShieldCors == null)
        {
            superShieldCors = new List<Coroutine>();
        }

        superShieldCors.Add(StartCoroutine(SuperShieldOff(shieldOnTime)));
    }

    IEnumerator SuperShieldOff(float shieldOnTime)
    {
        yield return new WaitForSeconds(shieldOnTime);
        // Each timer removes one shield; the visual goes away when the last one expires.
        superShieldCount--;
        if (superShieldCount <= 0)
        {
            SuperShieldOfff();
        }
    }

    private void SuperShieldOfff()
    {
        superShieldCount = 0;
        superShieldObj.DisableObject();
    }

    /// <summary>
    /// Works like SuperShieldOn for the second shield type with its own effect, counter and timers.
    /// </summary>
    public void SuperShield2On(float shieldOnTime)
    {
        if (superShield2Count == 0)
        {
            superShieldObj2 = PoolingManager.GetInstance.Shield2BuffEffectPM.PopObject();
            superShieldObj2.ActiveObject(HeroTrf);
            superShieldObj2.myTrf.eulerAngles = Vector2.zero;
        }
        superShield2Count++;
        if (superShield2Cors == null)
        {
            superShield2Cors = new List<Coroutine>();
        }

        superShield2Cors.Add(StartCoroutine(SuperShield2Off(shieldOnTime)));
    }

    IEnumerator SuperShield2Off(float shieldOnTime)
    {
        yield return new WaitForSeconds(shieldOnTime);
        superShield2Count--;
        if (superShield2Count <= 0)
        {
            SuperShield2Offf();
        }
    }

    public void SuperShield2Offf()
    {
        superShield2Count = 0;
        superShieldObj2.DisableObject();
    }

    public void DoSplash(float value, float Damage)
    {
        // Hits units on this unit's own side, the victim's allies, near it within value. The
        // special damage means these hits trigger no counters or runes.
        var tmpUnits = isPlayer ? BattleManager.GetInstance.HeroBattleUnits.GetNearUnits(this, value) : 
        BattleManager.GetInstance.MonsterBattleUnits.GetNearUnits(this, value);

        var count = tmpUnits.Count;
        for (int i = 0; i < count; i++)
        {
            tmpUnits[i].GetDamage(lastAttacker, Damage, 1, 1);
        }

        PoolingManager.GetInstance.splashParticlePoolManager.PopObject().ActiveObject(HeroTrf);
    }

    public void DoBoom(Vector3 v3, float Damage)
    {
        // Hits this unit's enemies within 2 units of it with a fixed special damage.
        var tmpUnits = BattleManager.GetInstance.GetEnemyBattleUnitInformation(isPlayer).GetNearUnits(myTrf.position, 2);
        var count = tmpUnits.Count;
        for (int i = 0; i < count; i++)
        {
            tmpUnits[i].GetDamage(lastAttacker, Damage, 1, 1);
        }
        PoolingManager.GetInstance.splashParticlePoolManager.PopObject().ActiveObject(HeroTrf);
    }

    public void DoBoom(Vector3 v3, BattleUnit attackerUnit, int mult)
    {
        // SpecialDamage -1 makes each nearby enemy take the attacker's full computed attack times
        // mult. These hits count as ordinary, so rune procs can fire on them.
        var tmpUnits = BattleManager.GetInstance.GetEnemyBattleUnitInformation(isPlayer).GetNearUnits(myTrf.position, 2);
        var count = tmpUnits.Count;
        for (int i = 0; i < count; i++)
        {
            tmpUnits[i].GetDamage(attackerUnit, -1, 1, mult);
        }
        PoolingManager.GetInstance.splashParticlePoolManager.PopObject().ActiveObject(HeroTrf);
    }

    private void MeltFreeze()
    {
        if (freezeParticle != null)
            freezeParticle.DisableObject();
    }

    //0731 수정
    public virtual void SetCC()
    {
        // Stops pathing and freezes the animator on its current frame; OffCC or CheckEnemy resumes
        // it.
        myAIPath.canMove = false;
        HeroAnimator.speed = 0;
        myBattleState = HeroBattleState.CC;
    }

    //0731 수정
    public virtual void SetIdle(bool obstacleOn = true)
    {
        // Passing false, as SetPreview does, keeps the unit from placing a blocking wall.
        myAIPath.canMove = false;
        myBattleState = HeroBattleState.Idle;
        HeroAnimator.speed = 1;
        HeroAnimator.SetInteger("State", 0);

        if (obstacleOn)
        {
            DoObstacleOn();
        }
    }

    //0731 수정
    //회전용.3
    public virtual void SetWalk()
    {
        // Restores the AIPath radius that BlockCheckingC zeroed. Player units then face right and
        // monsters face left.
        if (radiusSaver != -1)
        {
            myAIPath.radius = radiusSaver;
        }
        
        myAIPath.canMove = true;
        myBattleState = HeroBattleState.Walking;
        HeroAnimator.speed = 1;
        HeroAnimator.SetInteger("State", 1);
        DoObstacleOff();
        //가드가 우측으로 회전하게 해주기 위함.
        if (isPlayer)
            SetRight();
        else
            SetLeft();
    }

    //0731 수정.Detection 참조.
    public virtual void SetAttack()
    {
        myAIPath.canMove = false;
        // The state must be set to Attacking before SetAttackSpeed, which changes the animator
        // only in that state.
        myBattleState = HeroBattleState.Attacking;
        SetAttackSpeed();
        HeroAnimator.SetInteger("State", 2);
        DoObstacleOn();
        CheckDir();
    }

    public void CheckDir()
    {
        // A target at exactly the same x makes the unit face left.
        if (AttackTarget != null)
        {
            var tmpV3 = AttackTarget.myTrf.position;
            if (tmpV3.x > myTrf.position.x)
            {
                SetRight();
            }
            else
            {
                SetLeft();
            }
        }
    }

    public void SetAttackSpeed()
    {
        // For heroes: speed = base × (1 + team buff + own buff) × HP factor. Example: base 1.2
        // with buffs 0.1 and 0.1 gives 1.44; the Berserker rune at 50% HP multiplies that by 1.5
        // to 2.16. Monsters use only the monster team buff.
        if (myBattleState == HeroBattleState.Attacking)
        {
            if (!myHeroData.isMonster)
            {
                //체력비례 공격력.
                float atkSpeedRecover = 1f;
                if (myHeroData.specialRuneHashSets.Contains("Berserker"))
                {
                    atkSpeedRecover += ((myHeroData.GetFullHp() - myHeroData.nowHP) / myHeroData.GetFullHp());
                }
           
                // Hero 30 gets half the Berserker bonus: at 50% HP it adds 0.25 to the factor.
                if (myHeroData.myUniqueHeroNumber == 30)
                {
                    atkSpeedRecover += (0.5f *((myHeroData.GetFullHp() - myHeroData.nowHP) / myHeroData.GetFullHp()));
                }
                
                HeroAnimator.speed = tmpData.AttackSpeed *
                                     (1 + BattleManager.GetInstance.heroBuffInformations.GetBuffValue(
                                         myHeroData.GetMyBasicData(),
                                         StatType.AtkSpeed) +
                                      myHeroData.GetBuffValue(
                                          StatType.AtkSpeed)) * atkSpeedRecover;
            }
            else
            {
                HeroAnimator.speed = tmpData.AttackSpeed *
                                     (1 + BattleManager.GetInstance.monsterBuffInformations.GetBuffValue(
                                         myHeroData.GetMyBasicData(),
                                         StatType.AtkSpeed));
            }
        }
    }

    IEnumerator BlankAnim(int bankCount)
    {
        // Each cycle hides then shows the sprite for 0.2 s each, so 3 cycles blink for 1.2 s.
        for (int i = 0; i < bankCount; i++)
        {
            myRen.SetAlpha(0);
            yield return new WaitForSeconds(0.2f);
            myRen.SetAlpha(1);
            yield return new WaitForSeconds(0.2f);
        }
    }

    //0921 버프 다 날림
    void DisactiveObjects()
    {
        // Clears freeze, stun and both shields along with their timers; used on death, pooling and
        // warps.
        if (isFreeze)
        {
            MeltFreeze();
            isFreeze = false;
            CancelInvoke("SetOffFreeze");
        }

        if (stunCount > 0)
        {
            StunOfff();
        }

        if (superShieldCount > 0)
        {
            // i never increases, so the loop keeps stopping and removing index 0 until the list is
            // empty. The list exists whenever the count is positive, because SuperShieldOn creates
            // it.
            for (int i = 0; i < superShieldCors.Count;)
            {
                StopCoroutine(superShieldCors[0]);
                superShieldCors.RemoveAt(0);
            }

            SuperShieldOfff();
            superShieldCount = 0;
        }

        if (superShieldObj != null)
        {
            superShieldObj.DisableObjectinst();
        }

        if (superShield2Count > 0)
        {
            for (int i = 0; i < superShield2Cors.Count; )
            {
                StopCoroutine(superShield2Cors[0]);
                superShield2Cors.RemoveAt(0);
            }

            superShield2Count = 0;
        }

        if (superShieldObj2 != null)
        {
            superShieldObj2.DisableObjectinst();
        }
    }

    public void SetDead(BattleUnit KillEnemy = null)
    {
        // Both rings share isRevieRingUse, so a unit revives at most once per Init. A unit holding
        // both rings gets two rolls on its first death. A revive adds half of full HP and returns
        // while the unit's state is left unchanged.
        if (myHeroData.specialRuneHashSets.Contains("ReviveRing2"))
        {
            //0.05는 5%의 확률.
            if (MyExtensions.GetPercentBool(0.05f) && !isRevieRingUse)
            {
                PoolingManager.GetInstance.reviveParticlePoolManager.PopObject().ActiveObject(HeroTrf);
                StartCoroutine(BlankAnim(3));
                AbsParticlePool tmpPP = PoolingManager.GetInstance.ringParticlePoolManager.PopObject();
                Vector3 v3 = hpGage.transform.position;
                v3.x = myTrf.position.x;
                tmpPP.myTrf.position = v3;
                tmpPP.DoPlay();
                isRevieRingUse = true;
                myHeroData.HpValuePlus(myHeroData.GetFullHp() / 2);
                SetHPGage();

                return;
            }
        }

        //0730 부활반지.
        if (myHeroData.specialRuneHashSets.Contains("ReviveRing"))
        {
            //0.05는 5%의 확률.
            if (MyExtensions.GetPercentBool(0.05f) && !isRevieRingUse)
            {
                PoolingManager.GetInstance.reviveParticlePoolManager.PopObject().ActiveObject(HeroTrf);
                StartCoroutine(BlankAnim(3));
                AbsParticlePool tmpPP = PoolingManager.GetInstance.ringParticlePoolManager.PopObject();
                Vector3 v3 = hpGage.transform.position;
                v3.x = myTrf.position.x;
                tmpPP.myTrf.position = v3;
                tmpPP.DoPlay();
                isRevieRingUse = true;
                myHeroData.HpValuePlus(myHeroData.GetFullHp() / 2);
                SetHPGage();

                return;
            }
        }

        // No revive: effects and the obstacle are cleared, and the Deading state then blocks
        // further damage and attack calls.
        DisactiveObjects();
        ShadowOff();
        DoObstacleOff();
        HeroAnimator.SetInteger("State", 0);
        HeroAnimator.speed = 1;
        myBattleState = HeroBattleState.Deading;

        RemoveMyBuff();

        // isBossDead is true when this death grants the stage reward.
        bool isBossDead = false;
        if (isPlayer)
        {
            if (tmpData.isHaveSpecialAbility)
            {
                if (tmpData.mySpecialAbility == AbilityType.Buff)
                {
                    BattleManager.GetInstance.heroBuffInformations.RemoveBuffInformation(tmpData);
                    BattleManager.GetInstance.HeroBattleUnits.AttackSpeedSetting();
                }
            }


            // The unit leaves the live list and joins the dead list. The camera moves on if it was
            // following this unit, and an empty hero side means the monsters win.
            BattleManager.GetInstance.HeroBattleUnits.RemoveDestroyableUnit(this);
            BattleManager.GetInstance.HeroBattleUnits.AddDeadUnitList(this);

            //타겟유닛을 이동.
            if (BattleManager.GetInstance.CamFollowUnit == this)
            {
                BattleManager.GetInstance.SetOnFrontFollow();
            }

            //몬스터의 승리다.
            if (BattleManager.GetInstance.HeroBattleUnits.CheckUnitZero())
            {
                BattleManager.GetInstance.MonsterWin();
            }

            // Only owned heroes record the death and lose their skill button; player-side monsters
            // skip both.
            if (!myHeroData.isMonster)
            {
                myHeroData.SetDead();
                BattleManager.GetInstance.skillController.RemoveSkillBtn(this);
            }
        }
        else
        {
            //적 처치는 여기서.
            if (tmpData.isHaveSpecialAbility)
            {
                if (tmpData.mySpecialAbility == AbilityType.Buff)
                {
                    BattleManager.GetInstance.monsterBuffInformations.RemoveBuffInformation(tmpData);
                    BattleManager.GetInstance.MonsterBattleUnits.AttackSpeedSetting();
                }
            }


            BattleManager.GetInstance.MonsterBattleUnits.RemoveDestroyableUnit(this);

            //아닐경우 틀려버리네. 경우의 수 설정.
            if (BattleManager.GetInstance.nowPhase ==
                BattleManager.GetInstance.TargetEarth.GetBattleFieldInformation().StageInformations.Count - 1)
            {
                //보스몬스터 체크하고, 보스몬스터가 전부 죽었을때 리워드 지급하게.
                if (tmpData.isBoss)
                {
                    // In the last phase (nowPhase equals the stage count minus one) the reward
                    // needs a boss to die and CheckNoBoss to report no bosses left. With 3 stages,
                    // that is phase 2.
                    isBossDead = BattleManager.GetInstance.MonsterBattleUnits.CheckNoBoss();
                }
            }
            else
            {
                // In earlier phases the reward comes when the monster list is empty and the phase
                // was not already cleared.
                isBossDead = BattleManager.GetInstance.MonsterBattleUnits.BattleUnitList.Count == 0 &&
                             !BattleManager.GetInstance.tmpMonsterInformation.GetIsClearAlready();
            }

            if (isBossDead)
            {
                // Marking the phase cleared first stops a later death from paying the reward
                // again.
                BattleManager.GetInstance.tmpMonsterInformation.SetIsClearAlready();
                // Coin amount = RewardMoney × (1 + RewardGold rune value), truncated; 100 with
                // 0.25 gives 125.
                float mult = BattleManager.GetInstance.HeroBattleUnits.CheckSpecialRuneValue("RewardGold");
                PoolingManager.GetInstance.coinParticlePoolManager.CoinsJump(HeroTrf,
                    (int) (BattleManager.GetInstance.tmpMonsterInformation.RewardMoney * (1 + mult)), 10);

                //인피니티 이외 모드는 최종 클리어시에만 보스몹 리워드를 듬뿍 줌. 인피니티 모드는 몬스터몹 리워드가 아닌 별도의 테이블 존재.
                //디펜스맵일때는 리워드제외.
                if (!BattleManager.GetInstance.isInfiMode)
                {
                    // Infinity mode gets no diamonds here. The final phase gives 30 diamonds and
                    // earlier phases 8, each scaled by the RewardDia rune: 30 × 1.2 = 36.
                    if (BattleManager.GetInstance.nowPhase ==
                        BattleManager.GetInstance.TargetEarth.GetBattleFieldInformation().StageInformations.Count - 1)
                    {
                        SoundManager.GetInstance.bossBoomSound.Play();
                        SoundManager.GetInstance.jewelSound.Play();
                        PoolingManager.GetInstance.diaomndParticlePoolManager.DiaMondsJump(HeroTrf.position,
                            (int) (30 *
                                   (1 + BattleManager.GetInstance.HeroBattleUnits.CheckSpecialRuneValue("RewardDia"))),
                            true);

                        // A final-phase boss kill sets every remaining monster to die.
                        if (tmpData.isBoss)
                        {
                            BattleManager.GetInstance.MonsterBattleUnits.AllSetDie();
                        }

                        // The analytics event is sent only if its singleton exists.
                        if (GoogleAnalyticsV3.instance)
                        {
                            GoogleAnalyticsV3.instance.LogEvent("STGAE_TRACKING", "STAGE_Clear",
                                "World Number: (" + BattleManager.GetInstance.TargetEarth.name + ")  Stage Number: (" +
                                BattleManager.GetInstance.TargetEarth.GetStageTargetIndex() + ")", 0);
                        }
                    }
                    else
                    {
                        SoundManager.GetInstance.BoomSound.Play();
                        SoundManager.GetInstance.jewelSound.Play();
                        PoolingManager.GetInstance.diaomndParticlePoolManager.DiaMondsJump(HeroTrf.position,
                            (int) (8 *
                                   (1 + BattleManager.GetInstance.HeroBattleUnits.CheckSpecialRuneValue("RewardDia"))),
                            true);
                    }
                }
            }

            // The hero side wins when no monsters are left, unless the game is already over.
            if (BattleManager.GetInstance.MonsterBattleUnits.CheckUnitZero() &&
                BattleManager.GetInstance.nowBattleState != BattleState.GameOver)
            {
                BattleManager.GetInstance.HeroWin();
            }
        }

        if (SpecialAbilityCor != null)
        {
            StopCoroutine(SpecialAbilityCor);
        }

        // DeathBoom2 explodes with a ×5 multiplier and DeathBoom with ×3, then the unit is pooled
        // at once. A boss-reward death also explodes without damage. Only the remaining case flies
        // away, fires the killer's killEvent and makes the killer look for a new target.
        if (myHeroData.specialRuneHashSets.Contains("DeathBoom2"))
        {
            PoolingManager.GetInstance.BoomParticlePoolManager.PopObject().ActiveObject(HeroTrf);
            BattleManager.GetInstance.GetEnemyBattleUnitInformation(isPlayer).GetNearUnits(myTrf.position, 2);
            DoBoom(myTrf.position, this, 5);
            PushToPoolManager();
        }
        else if (myHeroData.specialRuneHashSets.Contains("DeathBoom"))
        {
            PoolingManager.GetInstance.BoomParticlePoolManager.PopObject().ActiveObject(HeroTrf);
            BattleManager.GetInstance.GetEnemyBattleUnitInformation(isPlayer).GetNearUnits(myTrf.position, 2);
            DoBoom(myTrf.position, this, 3);
            PushToPoolManager();
        }
        else if (isBossDead)
        {
            PoolingManager.GetInstance.BoomParticlePoolManager.PopObject().ActiveObject(HeroTrf);
            //last boss
            PushToPoolManager();
        }
        else
        {
            deathFly = StartCoroutine(DeathFly());
            if (KillEnemy != null)
            {
                if (KillEnemy.killEvent != null)
                {
                    KillEnemy.killEvent(this);
                }
                KillEnemy.CheckEnemy();
            }
        }
    }

    private void RemoveMyBuff()
    {
        // Removes this unit's side-wide buff and makes that side recompute attack speeds, since
        // buffs feed SetAttackSpeed.
        if (tmpData.isHaveSpecialAbility)
        {
            if (tmpData.mySpecialAbility == AbilityType.Buff)
            {
                if (!isPlayer)
                {
                    BattleManager.GetInstance.monsterBuffInformations.RemoveBuffInformation(tmpData);
                    BattleManager.GetInstance.MonsterBattleUnits.AttackSpeedSetting();
                }
                else
                {
                    BattleManager.GetInstance.heroBuffInformations.RemoveBuffInformation(tmpData);

                    BattleManager.GetInstance.HeroBattleUnits.AttackSpeedSetting();
                }

            }
        }
    }

    //0731 수정.
    IEnumerator DeathFly()
    {
        // The corpse flies up and away from where it faces, at 0.7 × 12 = 8.4 units per second on
        // each axis. From y = 0 it reaches the y limit in about 14.3 s. Returning to the base room
        // pools it at once.
        if (isPlayer)
        {
            SoundManager.GetInstance.stageHeroRetireSound.Play();
        }
        else
        {
            SoundManager.GetInstance.stegeMonsterRetireSound.Play();
        }

        Vector3 flyDir;
        if (isRight)
        {
            flyDir = new Vector3(-0.7f, 0.7f);
            flyDir *= deadFlySpeed;
        }

        else
        {
            flyDir = new Vector3(0.7f, 0.7f);
            flyDir *= deadFlySpeed;
        }

        while (true)
        {
            HeroAnimator.SetInteger("State", 0);
            myBattleState = HeroBattleState.Deading;
            HeroTrf.Rotate(0, 0, deadRotSpeed * Time.deltaTime);
            myTrf.position += flyDir * Time.deltaTime;

            //월드맵 검증
            if (GameManager.GetInstance.nowRoomState == RoomState.BaseRoom)
            {
                PushToPoolManager();
                break;
            }

            //보스룸 클리어시 y값은 120.
            if (myTrf.position.y > 120)
            {
                PushToPoolManager();
                break;
            }

            yield return null;
        }
    }

    void Update()
    {
        // Steering runs only while walking: each frame the unit retargets the nearest opponent and
        // repaths toward it.
        if (myBattleState == HeroBattleState.Walking)
        {
            SetFollowTarget();
            if (FollowTarget != null)
            {
                myAIPath.destination = FollowTarget.myTrf.position;
                // When the RVO controller is locked, the unit slides straight along its facing at
                // WalkSpeed instead of avoiding others. Otherwise, a speed below about 0.71
                // (sqrMagnitude 0.5) starts the stuck check.
                if (gameObject.GetComponent<Pathfinding.RVO.RVOController>().locked)
                {
                    if (isRight)
                    {
                        myTrf.position += Vector3.right * (WalkSpeed * Time.deltaTime);
                    }
                    else
                    {
                        myTrf.position += Vector3.left * (WalkSpeed * Time.deltaTime);
                    }
                }
                else if (myAIPath.velocity.sqrMagnitude < 0.5f && !isBlockChecking)
                {
                    StartBlockChecking();
                }

                myAIPath.SearchPath();
                // Searching each frame lets the unit switch to attacking as soon as an enemy is in
                // range.
                myHeroRange.SearchAnotherEnemy();
            }

            // When the battle leaves the gaming state, walking units stop and place their
            // obstacle.
            if (BattleManager.GetInstance.nowBattleState != BattleState.Gaming)
            {
                SetIdle(true);
            }
        }
    }

    private void StartBlockChecking()
    {
        // BlockCheckingC clears the flag when it stops, so the check can start again later.
        isBlockChecking = true;
        blockCheckingCor = StartCoroutine(BlockCheckingC());
    }

    private void StopBlockChecking()
    {
        isBlockChecking = false;
        if (blockCheckingCor != null)
        {
            StopCoroutine(blockCheckingCor);
        }
    }

    /// <summary>
    /// If the unit is still slow after 1 s of walking, its avoidance radius is set to 0 so it can
    /// slip past others. Speeding up or leaving the walk state stops the check; StopBlockChecking
    /// stops this coroutine itself.
    /// </summary>
    IEnumerator BlockCheckingC()
    {
        float timer = 0;
        while (true)
        {
            timer += Time.deltaTime;
            if (myBattleState != HeroBattleState.Walking)
            {
                StopBlockChecking();
            }

            if (myAIPath.velocity.sqrMagnitude > 0.5f)
            {
                StopBlockChecking();
            }
            else if (timer >= 1f)
            {
                if (radiusSaver == -1)
                {
                    radiusSaver = myAIPath.radius;
                }
                myAIPath.radius = 0;
                StopBlockChecking();
            }
            yield return null;
        }
    }

    public void SetFollowTarget()
    {
        // Player units chase the nearest monster and others the nearest hero; the target is null
        // when the other side has no units.
        if (isPlayer)
        {
            FollowTarget = BattleManager.GetInstance.MonsterBattleUnits.GetNearestUnit(myTrf.position);
        }
        else
        {
            FollowTarget = BattleManager.GetInstance.HeroBattleUnits.GetNearestUnit(myTrf.position);
        }
    }

    //회전용. 3
    public void DetectEenemy(BattleUnit Target)
    {
        // Dying targets are ignored, so a corpse never becomes the attack target.
        if (Target.myBattleState != HeroBattleState.Deading)
        {
            AttackTarget = Target;
            SetAttack();
        }
    }

    void FirstAttackChecker()
    {
        if (isFirstAttack)
        {
            isFirstAttack = false;
            unityEvent.Invoke();
        }
    }

    //실제 활을 쏴서 데미지 줌.
    public void MakeBubble()
    {
        // Outside the attacking state, or with a dead target, the unit retargets instead of
        // shooting.
        if (myBattleState == HeroBattleState.Attacking)
        {
            if (AttackTarget.myBattleState == HeroBattleState.Deading)
            {
                CheckEnemy();
            }
            else
            {
                FirstAttackChecker();
                PopMyMissile().BattleMissileShoot(this, AttackTarget);
                // The Triple rune adds two missiles. Player hero 32 fires them at the target 0.05
                // s and 0.1 s later; every other unit fans them 10 degrees to each side.
                if (myHeroData.specialRuneHashSets.Contains("Triple"))
                {
                    if (myHeroData.myUniqueHeroNumber == 32 && isPlayer)
                    {
                        SuperInvoke.Run(() => { PopMyMissile().BattleMissileShoot(this, AttackTarget); }, 0.05f);
                        SuperInvoke.Run(() => { PopMyMissile().BattleMissileShoot(this, AttackTarget); }, 0.1f);
                    }
                    else
                    {
                        Vector3 directionNor = (AttackTarget.HeroTrf.position - HeroTrf.position).normalized;
                        float angel =
                            Vector2.Angle(Vector2.right, directionNor);

                        // Vector2.Angle only returns 0 to 180, so the sign is taken from y. A
                        // target at 45 degrees gives side shots at 35 and 55 degrees.
                        if (directionNor.y < 0)
                        {
                            angel = -angel;
                        }
                        float left = angel - 10f;
                        float right = angel + 10f;


                        Vector3 leftDirection = new Vector3(Mathf.Cos(Mathf.Deg2Rad * left),
                            Mathf.Sin(Mathf.Deg2Rad * left));
                        Vector3 rightDirection = new Vector3(Mathf.Cos(Mathf.Deg2Rad * right),
                            Mathf.Sin(Mathf.Deg2Rad * right));
                        PopMyMissile().BattleMissileShoot(this, leftDirection);
                        PopMyMissile().BattleMissileShoot(this, rightDirection);
                    }
                }
            }
        }
        else
        {
            CheckEnemy();
        }
    }

    public Missile PopMyMissile()
    {
        Missile tmpMis;
        if (isRandomShot)
        {
            // Picks any missile pool index, from 0 up to the pool count minus one.
            int count = Random.Range(0, PoolingManager.GetInstance.MissilePoolManagers.Length);
            tmpMis = PoolingManager.GetInstance.MissilePoolManagers[count].PopObject();
        }
        else
        {
            tmpMis = myMissilePoolManager.PopObject();
        }


        tmpMis.gameObject.SetActive(true);
        if (myHeroData.myUniqueHeroNumber==32 && isPlayer)
        {
            // Player hero 32's missiles start 16 units above the target instead of at MissileTrf.
            tmpMis.transform.position = AttackTarget.myTrf.position+Vector3.up*16;
        }
        else
        {
            tmpMis.transform.position = MissileTrf.position;
        }
        return tmpMis;
    }

    public void SwordOn()
    {
        Sword.SetActive(true);
    }

    public void SwordOff()
    {
        Sword.SetActive(false);
    }

    public void AttackNear()
    {
        // The melee hit mirrors MakeBubble's checks. The generic hit particle appears only when
        // the target is a monster.
        if (myBattleState == HeroBattleState.Attacking)
        {
            if (AttackTarget.myBattleState == HeroBattleState.Deading)
            {
                CheckEnemy();
            }
            else
            {
                FirstAttackChecker();

                if (!AttackTarget.isPlayer)
                {
                    var hitFP = PoolingManager.GetInstance.HitParticlePoolManager.PopObject();
                    hitFP.ActiveObject(AttackTarget.HeroTrf);
                }

                if (AttackNearParticlePoolManager != null)
                {
                    var tmpFP = AttackNearParticlePoolManager.PopObject();
                    tmpFP.myTrf.position = AttackTarget.HeroTrf.position;//이펙트는 자식으로 둘 수가 없음. 회전이 되는 히어로의 이미지의 용도를 알 수 없음. 부득이하게 AttackTarget의 위치 사용.
                    tmpFP.myObj.SetActive(true);
                    tmpFP.DoPlay();
                }

                if (useSpecialSound)
                {
                    specialAttackNearSound.Play();
                }
                else
                {
                    SoundManager.GetInstance.osMeeleAttack.Play();
                }

                // The hit uses the ordinary damage path, so counters and rune procs apply.
                AttackTarget.GetDamage(this);
            }
        }
        else
        {
            CheckEnemy();
        }
    }


    public void SetAlpha0()
    {
        // A zero-length DOFade hides the sprite and shadow at once; SetFadeIn brings them back
        // over 0.2 s.
        myRen.DOFade(0, 0);
        myShadowRen.DOFade(0, 0);
    }

    public void SetFadeIn()
    {
        myRen.DOFade(1, 0.2f);
        myShadowRen.DOFade(1, 0.2f);
    }

    public void SetPreview()
    {
        // Shows the unit on the "UI+2" sorting layer, with its gauge hidden, idle and with no
        // obstacle. SetDefault undoes the layer and gauge changes.
        ShadowOn();
        this.gameObject.SetActive(true);
        HeroTrf.gameObject.SetActive(true);
        mySortingGroup.sortingLayerName = "UI+2";
        hpGage.OffGage();
        SetIdle(false);
    }

    public void SetDefault()
    {
        mySortingGroup.sortingLayerName = "Default";
        HeroTrf.gameObject.SetActive(true);
        hpGage.OnGage();
    }

    IEnumerator HealingAbility()
    {
        // Every 0.5 s it heals (Level × 2 + 2) × base Attack / 50, using the table attack and not
        // buffed attack. Level 4 with attack 50 heals 10 per tick, 20 per second. It loops until
        // stopped.
        while (true)
        {
            float AttackStat;
            if (isPlayer)
            {
                AttackStat = DataDictionary.GetInstance.HeroDataDictionary[myHeroData.myUniqueHeroNumber].Attack;
            }
            else
            {
                AttackStat = DataDictionary.GetInstance.MonsterDataDictionary[myHeroData.myUniqueHeroNumber].Attack;
            }
            var healingValue = (myHeroData.Level * 2 + 2) * AttackStat /50;

            myHeroData.HpValuePlus(healingValue);
            SetHPGage();
            yield return ws5f;
        }
    }

    public void DoWarp()
    {
        // Hides the shadow and gauge and clears effects, then hands the sprite, warp colour, gauge
        // and shadow to a pooled warp effect.
        ShadowOff();
        DisactiveObjects();
        hpGage.gameObject.SetActive(false);
        var tmpWEP = PoolingManager.GetInstance.heroWarpPoolManager.PopObject();
        tmpWEP.DoWarp2(HeroTrf, tmpData.myWarpColor, hpGage.gameObject, myShadow);
    }

    public void DoGoWarp()
    {
        // Same as DoWarp but passes no shadow to the effect's GoWarp.
        ShadowOff();
        DisactiveObjects();
        hpGage.gameObject.SetActive(false);
        var tmpWEP = PoolingManager.GetInstance.heroWarpPoolManager.PopObject();
        tmpWEP.GoWarp(HeroTrf, tmpData.myWarpColor, hpGage.gameObject);
    }

    public void DoCCFly(Vector3 targetPosition, float JumpValue, float time)
    {
        // One relative jump by targetPosition, with crowd control kept until it lands. The camera
        // follow is refreshed every tween update, and the sprite turns 1800 degrees (five turns)
        // about Y.
        SetCC();
        myTrf.DOJump(targetPosition, JumpValue, 1, time).SetEase(Ease.Linear).SetRelative().OnComplete(() =>
        {
            OffCC();
        }).OnUpdate(() =>
        {
            BattleManager.GetInstance.SetOnFrontFollow();
        });
        //회전딱대판
        HeroTrf.DORotate(Vector3.up * 1800, time, RotateMode.FastBeyond360);
    }

    void DoObstacleOn()
    {
        // Idle and attacking units place a pooled wall; walking, dying and pooled units remove it.
        if (!isObstacleOn)
        {
            isObstacleOn = true;
            myTempWall = PoolingManager.GetInstance.tempWallPoolManager.PopObject();
            myTempWall.OnWall(this);
        }
    }

    void DoObstacleOff()
    {
        if (isObstacleOn)
        {
            isObstacleOn = false;
            myTempWall.DisableObject();
            myTempWall = null;
        }
    }

    public void DoHeal(float addPercentage)
    {
        var tmpFP = PoolingManager.GetInstance.HealingEffectPM.PopObject();
        tmpFP.myTrf.SetParent(myTrf);
        tmpFP.myTrf.localPosition = Vector3.up * 0.6f;
        tmpFP.myObj.SetActive(true);
        tmpFP.myAnimator.Play("Particle");
        // Heals a fraction of full HP: 0.2 of 500 is 100.
        var healingValue = myHeroData.GetFullHp()*addPercentage;
        this.HpPlus(healingValue);
    }

    /// <summary>
    /// Holds the cleanup of every running TimeBuffC so PushToPoolManager can end them all at once.
    /// </summary>
    System.Action timeBuffEnd;

    public void TimeBuff(StatType statType, float buffValue, float time = 2f)
    {
        StartCoroutine(TimeBuffC(statType, buffValue, time));
    }

    IEnumerator TimeBuffC(StatType statType, float buffValue, float time = 2f)
    {
        // The stat bonus is added at once; the matching cleanup removes exactly the same value.
        myHeroData.buffStatInformations.BuffStatTypeDictionary[statType].AddIBuff(buffValue);
        // The buff lasts 2 s longer than asked and ends early if the unit dies, the battle
        // stops or the unit goes back to its pool.
        time += 2f;
        var tmpObj =PoolingManager.GetInstance.AttackBuffEffectPM.PopObject();
        tmpObj.myObj.SetActive(true);
        tmpObj.myTrf.position = this.myShadow.transform.position;
        tmpObj.myTrf.SetParent(this.myTrf);
        // The closure captures this call's effect, stat and value, so each buff undoes only its
        // own part.
        System.Action end = () =>
        {
            tmpObj.DisableObject();
            myHeroData.buffStatInformations.BuffStatTypeDictionary[statType].RemoveIBuff(buffValue);
        };
        timeBuffEnd += end;
        yield return new WaitTimerOrBoolFalse(time,
            () => myBattleState != HeroBattleState.Deading &&
                  BattleManager.GetInstance.nowBattleState == BattleState.Gaming);
        // The cleanup leaves the delegate before it runs, so a later PushToPoolManager cannot undo
        // this buff a second time.
        timeBuffEnd -= end;
        end();
    }
}
