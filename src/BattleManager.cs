/*
 * Runs one battle from setup to its end. It builds a hero team and a monster team from pooled unit
 * views, places each unit by fight type, starts each wave with either a fight banner or a boss
 * reveal, moves to the next phase after a win, and handles loss, revive and escape. The phase
 * index, battle state, infinite-mode flag and both team lists are shared by nearly every method.
 * The expected order is BattleInitSetting, then BattleStartAnim, then HeroWin followed by
 * GoNextPhase for each cleared wave. LateUpdate keeps the camera and pets on the front hero
 * whenever following is switched on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

/// <summary>
/// Reached through Singleton&lt;BattleManager&gt;.GetInstance, which is also how the class's own
/// methods reach their team lists.
/// </summary>
public class BattleManager : Singleton<BattleManager> {
    /// <summary>
    /// Both arrays are indexed by unique hero or monster number, and each entry is a pool that
    /// PopObject draws a unit view from.
    /// </summary>
    public BattleUnitPoolManager[] HeroBattileUnitViews, MonsterBattleUnitViews;
    public StageEarth2 TargetEarth;
    public BattleMonsterInformation battleMonsterInformation;
    public GameObject BattleRoom;
    public SmoothFollow2D mainCamFollower;
    /// <summary>
    /// Zero-based wave index. In stage mode the boss wave is StageInformations.Count - 1, so with 4
    /// stage entries the boss is at phase 3.
    /// </summary>
    public int nowPhase;
    public bool isInfiMode;
    public BuffListInformation waveStartAsInformation, waveStartHealingInformation, waveEndGoldInformation, waveEndDiaInformation;
    WaitForSeconds warpWait = new WaitForSeconds(0.5f);
    /// <summary>
    /// Half a cycle of the warning blink. The beep repeats every fadeTime * 2 = 1.4 seconds, so it
    /// matches one full fade in and out.
    /// </summary>
    float fadeTime = 0.7f;
    /// <summary>
    /// FadeTime and moveTime drive the fight banner. moveTime is also the delay in
    /// NormalBattleStart before the units start walking.
    /// </summary>
    float FadeTime = 0.5f, moveTime = 0.5f;
    public BattleUnitsInfo HeroBattleUnits, MonsterBattleUnits;
    public BuffInformations heroBuffInformations, monsterBuffInformations;
    public BattleState nowBattleState;
    public PositionSetter heroSetter, monsterSetter;
    public List<int> flightHeroesData;
    public StageMonstersInformation stageMonstersInformation;
    [HideInInspector]
    public StageMonstersInformation tmpMonsterInformation;
    /// <summary>
    /// Set by ReviveHero and reset by BattleInitSetting, so it records whether the team revive ran
    /// during this battle.
    /// </summary>
    public bool isReviveUse;
    public delegater reviveDelegater;
    public Image warningImage;
    public RectTransform BossExplainFrame;
    public RectTransform bossImageTrf;
    public Image bossImage;
    public LocaleTextChanger bossNameText;
    /// <summary>
    /// Holds the looping warning blink so warningImageOff can kill it before starting its own
    /// fade-out tween.
    /// </summary>
    Tween blankTween;
    public OneShotSound warningBeepSound;
    Coroutine beepCor;

    public OneShotSound bossExplainSound;

    /// <summary>
    /// Keys already seen by CheckOnce. ClearAll empties it, so each key passes once per battle.
    /// </summary>
    public HashSet<string> onceChecker;
    /// <summary>
    /// The component persists across scene loads, and a second copy destroys its own GameObject.
    /// The buff dictionaries for both teams are filled here, before any battle adds buffs to them.
    /// </summary>
    private void Awake() {
        onceChecker = new HashSet<string>();
        DontDestroyOnLoad(this);
        if (FindObjectsOfType(GetType()).Length > 1) {
            Destroy(gameObject);
        }
        heroBuffInformations.BuffDictionaryAdd();
        monsterBuffInformations.BuffDictionaryAdd();
    }
    public GameObject[] Backgrounds;
    public void BattleRoomOn() {
        BattleRoom.SetActive(true);
        PetsTrf.gameObject.SetActive(true);
    }
    public void BattleRoomOff() {
        BattleRoom.SetActive(false);
        PetsTrf.gameObject.SetActive(false);
    }
    /// <summary>
    /// Infinite mode always uses the normal start. Stage mode sends the last phase to the boss
    /// reveal.
    /// </summary>
    public void BattleStartAnim() {
        if (isInfiMode) {
            StartCoroutine(NormalBattleStart());
        } else {
            if (nowPhase == TargetEarth.GetBattleFieldInformation().StageInformations.Count - 1) {
                // The boss path sets the state and warps the heroes here because BossSee does not.
                // BossSee only makes the units walk after the reveal.
                nowBattleState = BattleState.Gaming;
                AllSetIdle();
                AllWarp();
                StartCoroutine(BossSee());
            } else {
                StartCoroutine(NormalBattleStart());
            }
        }
    }
    /// <summary>
    /// Makes three passes over the heroes: a heal from the WaveHeal rune value, a 2-second
    /// attack-speed buff from the WaveStartAs value, and resetting isFirstAttack. Zero or negative
    /// rune values are skipped. It runs each time units start walking into a wave.
    /// </summary>
    public void CheckStartBuff() {
        int count = Singleton<BattleManager>.GetInstance.HeroBattleUnits.BattleUnitList.Count;
        for (int i = 0; i < count; i++) {
            float healValue = Singleton<BattleManager>.GetInstance.HeroBattleUnits.BattleUnitList[i].myHeroData.CheckSpecialRuneValue("WaveHeal");
            if (healValue > 0) {
                Singleton<BattleManager>.GetInstance.HeroBattleUnits.BattleUnitList[i].DoHeal(healValue);
            }
        }

        for (int i = 0; i < count; i++) {
            float timeBuffValue = Singleton<BattleManager>.GetInstance.HeroBattleUnits.BattleUnitList[i].myHeroData.CheckSpecialRuneValue("WaveStartAs");
            if (timeBuffValue > 0) {
                Singleton<BattleManager>.GetInstance.HeroBattleUnits.BattleUnitList[i].TimeBuff(StatType.AtkSpeed, timeBuffValue, 2f);
            }
        }

        for (int i = 0; i < count; i++) {
            Singleton<BattleManager>.GetInstance.HeroBattleUnits.BattleUnitList[i].isFirstAttack = true;
        }
    }

    /// <summary>
    /// Heals each hero by a fraction of full HP and plays a pooled heal effect 0.6 units above it.
    /// For example, full HP 500 with addPercentage 0.2 gives HpPlus(100).
    /// </summary>
    void HealAll(float addPercentage) {
        BattleUnitsInfo heroTeam = Singleton<BattleManager>.GetInstance.HeroBattleUnits;
        for (int i = 0, Max = heroTeam.BattleUnitList.Count; i < Max; i++) {
            AnimationParticlePool animationParticle = Singleton<PoolingManager>.GetInstance.HealingEffectPM.PopObject();
            animationParticle.myTrf.SetParent(heroTeam.BattleUnitList[i].myTrf);
            animationParticle.myTrf.localPosition = Vector3.up * 0.6f;
            animationParticle.myObj.SetActive(true);
            animationParticle.myAnimator.Play("Particle");
            float heal = heroTeam.BattleUnitList[i].myHeroData.GetFullHp() * addPercentage;
            heroTeam.BattleUnitList[i].HpPlus(heal);
        }
    }


    /// <summary>
    /// Starts the timed coroutine. The buff is added to the hero buff table at once and removed
    /// after the given time with the same three values.
    /// </summary>
    public void TimeBuff(FightType fightType, StatType statType, float buffValue, float time = 2f) {
        StartCoroutine(TimeBuffC(fightType, statType, buffValue, time));
    }
    IEnumerator TimeBuffC(FightType fightType, StatType statType, float buffValue, float time = 2f) {
        heroBuffInformations.AddBuffInformation(fightType, statType, buffValue);
        // The effect lingers two seconds longer than the buff itself: with the default time of 2
        // the buff is removed after 2 seconds, and the effect objects disable after 4 seconds.
        for (int i = 0; i < HeroBattleUnits.BattleUnitList.Count; i++) {
            GameObjectPool buffEffect = Singleton<PoolingManager>.GetInstance.AttackBuffEffectPM.PopObject();
            buffEffect.myObj.SetActive(true);
            buffEffect.myTrf.position = HeroBattleUnits.BattleUnitList[i].myShadow.transform.position;
            buffEffect.myTrf.SetParent(HeroBattleUnits.BattleUnitList[i].myTrf);
            buffEffect.InvokeDisableObject(time + 2f);
        }
        yield return new WaitForSeconds(time);
        // Removal passes the same fightType, statType and buffValue as the add, so overlapping
        // buffs of equal value each take back one entry.
        heroBuffInformations.RemoveBuffInformation(fightType, statType, buffValue);
    }

    /// <summary>
    /// Returns the opposing team: a hero asks for the monsters, and a monster asks for the heroes.
    /// </summary>
    public BattleUnitsInfo GetEnemyBattleUnitInformation(bool isHero) {
        if (isHero) return MonsterBattleUnits;
        else return HeroBattleUnits;
    }
    /// <summary>
    /// Rebuilds the sortie list from indices into myHaveHeroes and leaves out heroes already marked
    /// dead. The list is cleared first, so earlier entries never carry over.
    /// </summary>
    public void CopyHeroData(List<int> copyedData) {
        flightHeroesData.Clear();
        for (int i = 0; i < copyedData.Count; i++) {
            if (!Singleton<DataManager>.GetInstance.myHaveHeroes[copyedData[i]].isDead) {
                flightHeroesData.Add(copyedData[i]);
            }
        }
    }
    public Image FightUiImage;
    public RectTransform FightUiTrf;
    [HideInInspector]
    public BattleUnit CamFollowUnit;
    bool FollowOn;
    public SkillController skillController;
    public skillIcon mySkillIcon;
    /// <summary>
    /// Brings back a single hero. It leaves the dead list, gets a fresh view from the pool for its
    /// unique number, and takes full HP and the walk state. Its spot is the current back unit's
    /// position plus heroSetter.XGap, read before the hero is added to the team.
    /// </summary>
    public BattleUnit ReviveOneHero(BattleUnit reviveUnit) {
        HeroBattleUnits.RemoveDeadUnitList(reviveUnit);
        int haveNum = reviveUnit.myHeroHaveDataNumber;
        int dictionaryNum = Singleton<DataManager>.GetInstance.myHaveHeroes[haveNum].myUniqueHeroNumber;
        BattleUnit hero = HeroBattileUnitViews[dictionaryNum].PopObject();
        Vector3 heroPosition = HeroBattleUnits.GetBack().myTrf.position + Vector3.right * heroSetter.XGap;
        hero.InitPlayerByHaveNum(haveNum);
        hero.SetRight();
        hero.SetWalk();
        HeroBattleUnits.AddBattleUnit(hero);
        hero.myHeroData.SetNotDead();
        hero.myHeroData.HpValuePlusPercent(1f);
        hero.SetHPGage();
        hero.myTrf.position = heroPosition;
        return hero;
    }

    /// <summary>
    /// Runs in two passes because the position setter needs all fight-type counts before it builds
    /// its position arrays. Pass one counts tanks, warriors and rangers. Pass two hands out
    /// positions per type. A unit of any other fight type gets no position, and the pets are placed
    /// at the front hero offset by (-3, 6).
    /// </summary>
    void HeroBattleSetting() {
        heroSetter.Clear();
        for (int i = 0; i < flightHeroesData.Count; i++) {
            int dictionaryNum = Singleton<DataManager>.GetInstance.myHaveHeroes[flightHeroesData[i]].myUniqueHeroNumber;
            BattleUnit hero = HeroBattileUnitViews[dictionaryNum].PopObject();
            hero.InitPlayerByHaveNum(flightHeroesData[i]);
            hero.SetRight();
            hero.SetIdle(true);
            HeroBattleUnits.AddBattleUnit(hero);
            if (Singleton<DataDictionary>.GetInstance.HeroDataDictionary[dictionaryNum].myFightType == FightType.Tank) {
                heroSetter.TankCount++;
            } else if (Singleton<DataDictionary>.GetInstance.HeroDataDictionary[dictionaryNum].myFightType == FightType.Warrior) {
                heroSetter.WarriorCount++;
            } else if (Singleton<DataDictionary>.GetInstance.HeroDataDictionary[dictionaryNum].myFightType == FightType.Ranger) {
                heroSetter.RangerCount++;
            }
        }
        // The position arrays have to exist before the GetNow...Position calls below, which appear
        // to step through them one unit at a time.
        heroSetter.MakeTankPositionArray();
        heroSetter.MakeRangerPositionArray();
        heroSetter.MakeWarriorPositionArray();
        for (int i = 0; i < HeroBattleUnits.BattleUnitList.Count; i++) {
            if (Singleton<DataDictionary>.GetInstance.HeroDataDictionary[HeroBattleUnits.BattleUnitList[i].myHeroData.myUniqueHeroNumber].myFightType == FightType.Tank) {
                HeroBattleUnits.BattleUnitList[i].myTrf.position = heroSetter.GetNowTankPosition();
            } else if (Singleton<DataDictionary>.GetInstance.HeroDataDictionary[HeroBattleUnits.BattleUnitList[i].myHeroData.myUniqueHeroNumber].myFightType == FightType.Warrior) {
                HeroBattleUnits.BattleUnitList[i].myTrf.position = heroSetter.GetNowWarriorPosition();
            } else if (Singleton<DataDictionary>.GetInstance.HeroDataDictionary[HeroBattleUnits.BattleUnitList[i].myHeroData.myUniqueHeroNumber].myFightType == FightType.Ranger) {
                HeroBattleUnits.BattleUnitList[i].myTrf.position = heroSetter.GetNowRangerPosition();
            }
        }
        HeroBattleUnits.StartBuff();
        HeroBattleUnits.FullHpSetting();
        PetsTrf.position = HeroBattleUnits.GetFront(true).transform.position + new Vector3(-3f, 6f);
    }
    /// <summary>
    /// The flag chooses both the pool and the dictionary that tmpData comes from. The unit faces
    /// left, joins the monster team and is not placed by monsterSetter, so the caller has to
    /// position it.
    /// </summary>
    public BattleUnit MakeEnemy(int uniqueNumber, int Level, bool isMonsterDictionay = true) {
        BattleUnit battleUnit;
        if (isMonsterDictionay) {
            battleUnit = MonsterBattleUnitViews[uniqueNumber].PopObject();
        } else {
            battleUnit = HeroBattileUnitViews[uniqueNumber].PopObject();
        }
        battleUnit.InitEnemyMonster(uniqueNumber, Level);
        if (isMonsterDictionay) {
            battleUnit.tmpData = Singleton<DataDictionary>.GetInstance.MonsterDataDictionary[battleUnit.myHeroData.myUniqueHeroNumber];
        } else {
            battleUnit.tmpData = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[battleUnit.myHeroData.myUniqueHeroNumber];
        }
        battleUnit.SetLeft();
        battleUnit.SetIdle(true);
        MonsterBattleUnits.AddBattleUnit(battleUnit);
        return battleUnit;
    }



    /// <summary>
    /// Mirrors MakeEnemy for the hero side: the unit faces right, joins HeroBattleUnits and still
    /// gets no position from heroSetter.
    /// </summary>
    public BattleUnit MakePlayer(int uniqueNumber, int Level, bool isMonsterDictionay = true) {
        BattleUnit battleUnit;
        if (isMonsterDictionay) {
            battleUnit = MonsterBattleUnitViews[uniqueNumber].PopObject();
        } else {
            battleUnit = HeroBattileUnitViews[uniqueNumber].PopObject();
        }
        battleUnit.InitPlayerMonster(uniqueNumber, Level);
        if (isMonsterDictionay) {
            battleUnit.tmpData = Singleton<DataDictionary>.GetInstance.MonsterDataDictionary[battleUnit.myHeroData.myUniqueHeroNumber];
        } else {
            battleUnit.tmpData = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[battleUnit.myHeroData.myUniqueHeroNumber];
        }
        battleUnit.SetRight();
        battleUnit.SetIdle(true);
        HeroBattleUnits.AddBattleUnit(battleUnit);
        return battleUnit;
    }
    /// <summary>
    /// Builds the current wave's monsters with the same count-then-place passes as
    /// HeroBattleSetting. The stage label is one-based, so phase 0 shows "1".
    /// </summary>
    void MonsterBattleSetting() {
        monsterSetter.Clear();
        Singleton<GlobalUIManager>.GetInstance.battleGage.StageText.text = (nowPhase + 1).ToString();
        if (isInfiMode) {
            // Infinite mode generates a random wave for the current phase. Stage mode reads the
            // predefined wave from the target stage.
            stageMonstersInformation.MakeRandom(nowPhase);
            tmpMonsterInformation = stageMonstersInformation;
            tmpMonsterInformation.PhaseNumber = nowPhase;
        } else {
            tmpMonsterInformation = TargetEarth.GetStageMonstersInformation(nowPhase);
        }
        int MaxNumber = tmpMonsterInformation.BattleMonsters.Count;
        for (int i = 0; i < MaxNumber; i++) {
            BattleUnit battleUnit = MonsterBattleUnitViews[tmpMonsterInformation.BattleMonsters[i].monsterData.myUniqueNumber].PopObject();
            battleUnit.InitEnemyMonster(tmpMonsterInformation.BattleMonsters[i].monsterData.myUniqueNumber, tmpMonsterInformation.BattleMonsters[i].Level);
            battleUnit.SetLeft();
            battleUnit.SetIdle(true);
            MonsterBattleUnits.AddBattleUnit(battleUnit);
            if (Singleton<DataDictionary>.GetInstance.MonsterDataDictionary[tmpMonsterInformation.BattleMonsters[i].monsterData.myUniqueNumber].myFightType == FightType.Tank) {
                monsterSetter.TankCount++;
            } else if (Singleton<DataDictionary>.GetInstance.MonsterDataDictionary[tmpMonsterInformation.BattleMonsters[i].monsterData.myUniqueNumber].myFightType == FightType.Warrior) {
                monsterSetter.WarriorCount++;
            } else if (Singleton<DataDictionary>.GetInstance.MonsterDataDictionary[tmpMonsterInformation.BattleMonsters[i].monsterData.myUniqueNumber].myFightType == FightType.Ranger) {
                monsterSetter.RangerCount++;
            }
        }
        monsterSetter.MakeTankPositionArray();
        monsterSetter.MakeRangerPositionArray();
        monsterSetter.MakeWarriorPositionArray();
        for (int i = 0; i < MonsterBattleUnits.BattleUnitList.Count; i++) {
            if (Singleton<DataDictionary>.GetInstance.MonsterDataDictionary[MonsterBattleUnits.BattleUnitList[i].myHeroData.myUniqueHeroNumber].myFightType == FightType.Tank) {
                MonsterBattleUnits.BattleUnitList[i].myTrf.position = monsterSetter.GetNowTankPosition();
            } else if (Singleton<DataDictionary>.GetInstance.MonsterDataDictionary[MonsterBattleUnits.BattleUnitList[i].myHeroData.myUniqueHeroNumber].myFightType == FightType.Warrior) {
                MonsterBattleUnits.BattleUnitList[i].myTrf.position = monsterSetter.GetNowWarriorPosition();
            } else if (Singleton<DataDictionary>.GetInstance.MonsterDataDictionary[MonsterBattleUnits.BattleUnitList[i].myHeroData.myUniqueHeroNumber].myFightType == FightType.Ranger) {
                MonsterBattleUnits.BattleUnitList[i].myTrf.position = monsterSetter.GetNowRangerPosition();
            }
        }
        MonsterBattleUnits.StartBuff();
        MonsterBattleUnits.FullHpSetting();
    }
    /// <summary>
    /// Rebuilds the whole hero team from flightHeroesData instead of reviving units one by one.
    /// Every hero comes back at 20% HP: full HP 500 gives 100. Then walking, skills and the revive
    /// callbacks resume.
    /// </summary>
    public void ReviveHero() {
        isReviveUse = true;
        HeroBattleUnits.ClearUnitInfos();
        float tmpXPos = heroSetter.XFirstPosition;
        // Heroes are temporarily placed 10 units left of the front monster, so a front monster at
        // x 40 puts the first hero slot at x 30. The saved start x is restored right after the
        // setup.
        heroSetter.XFirstPosition = MonsterBattleUnits.GetFront(false).myTrf.position.x - 10f;
        HeroBattleSetting();
        heroSetter.XFirstPosition = tmpXPos;
        // Snaps the camera to the front hero's x before follow mode takes over, so the view does
        // not pan across from where the battle was lost.
        Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position = new Vector3(HeroBattleUnits.GetFront(true).myTrf.position.x, 0, -10);
        SetOnFrontFollow();
        for (int i = 0; i < HeroBattleUnits.BattleUnitList.Count; i++) {
            HeroBattleUnits.BattleUnitList[i].myHeroData.SetNotDead();
            HeroBattleUnits.BattleUnitList[i].myHeroData.nowHP = HeroBattleUnits.BattleUnitList[i].myHeroData.GetFullHp() * 0.2f;
            HeroBattleUnits.BattleUnitList[i].SetHPGage();
            HeroBattleUnits.BattleUnitList[i].hpGage.gameObject.SetActive(true);
        }
        nowBattleState = BattleState.Gaming;
        AllSetWalk();
        HeroBattleUnits.FullHpSetting();
        MonsterBattleUnits.FullHpSetting();
        skillController.SkillControllerUp();
        reviveDelegater.DoInvoke();
    }
    /// <summary>
    /// LateUpdate reads this flag every frame.
    /// </summary>
    public void SetOnFrontFollow() {
        FollowOn = true;
    }
    /// <summary>
    /// Also clears CamFollowUnit, so nothing keeps a reference to the old front unit while follow
    /// mode is off.
    /// </summary>
    public void SetOffFrontFollow() {
        FollowOn = false;
        CamFollowUnit = null;
    }
    /// <summary>
    /// Plays the fight banner while everyone stands idle, waits moveTime (0.5 s), then starts
    /// walking, follow mode and the wave start buffs.
    /// </summary>
    IEnumerator NormalBattleStart() {
        nowBattleState = BattleState.Gaming;
        AllSetIdle();
        AllWarp();
        FightTextOnAnim();
        yield return new WaitForSeconds(moveTime);
        AllSetWalk();
        SetOnFrontFollow();
        CheckStartBuff();
        yield break;
    }

    /// <summary>
    /// Fades the BGM to silence over 2 seconds and blinks the warning image from alpha 0 to 1 and
    /// back forever. A beep loop starts alongside it.
    /// </summary>
    void warningImageOn() {
        Singleton<SoundManager>.GetInstance.BGMAudioSource.DOFade(0f, 2f);
        warningImage.gameObject.SetActive(true);
        warningImage.SetAlpha(0f);
        blankTween = warningImage.DOFade(1f, fadeTime).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        beepCor = StartCoroutine(warningBeepLoopC());
    }
    /// <summary>
    /// Has to follow warningImageOn, because it stops beepCor and kills blankTween from that call.
    /// The fade-out time scales with the current alpha, so alpha 0.5 fades in 0.35 s at the same
    /// rate as the blink.
    /// </summary>
    void warningImageOff() {
        Singleton<SoundManager>.GetInstance.BGMChange(Singleton<SoundManager>.GetInstance.BossBGMClip);
        StopCoroutine(beepCor);
        blankTween.Kill();
        blankTween = warningImage.DOFade(0f, fadeTime * warningImage.color.a).SetEase(Ease.Linear).OnComplete(() => {
            warningImage.gameObject.SetActive(false);
        });

    }

    /// <summary>
    /// An endless loop that stops only when warningImageOff calls StopCoroutine.
    /// </summary>
    IEnumerator warningBeepLoopC() {
        while (true) {
            warningBeepSound.Play();
            yield return new WaitForSeconds(fadeTime * 2);
        }
    }




    /// <summary>
    /// Warps the heroes in. AllHide in BattleInitSetting leaves them invisible until this point.
    /// </summary>
    void AllWarp() {
        for (int i = 0; i < HeroBattleUnits.BattleUnitList.Count; i++) {
            HeroBattleUnits.BattleUnitList[i].DoWarp();
        }
    }
    public void AllGoWarp() {
        for (int i = 0; i < HeroBattleUnits.BattleUnitList.Count; i++) {
            HeroBattleUnits.BattleUnitList[i].DoGoWarp();
        }
    }
    /// <summary>
    /// Hides each hero's body, HP gauge and shadow.
    /// </summary>
    void AllHide() {
        for (int i = 0; i < HeroBattleUnits.BattleUnitList.Count; i++) {
            HeroBattleUnits.BattleUnitList[i].HeroTrf.gameObject.SetActive(false);
            HeroBattleUnits.BattleUnitList[i].hpGage.gameObject.SetActive(false);
            HeroBattleUnits.BattleUnitList[i].ShadowOff();
        }
    }
    /// <summary>
    /// Idles both teams so nobody moves during a banner, a reveal or an escape.
    /// </summary>
    void AllSetIdle() {
        for (int i = 0; i < HeroBattleUnits.BattleUnitList.Count; i++) {
            HeroBattleUnits.BattleUnitList[i].SetIdle(true);
        }
        for (int i = 0; i < MonsterBattleUnits.BattleUnitList.Count; i++) {
            MonsterBattleUnits.BattleUnitList[i].SetIdle(true);
        }
    }
    /// <summary>
    /// Starts both teams walking and unlocks skills, so skills become usable only from this point.
    /// </summary>
    void AllSetWalk() {
        for (int i = 0; i < HeroBattleUnits.BattleUnitList.Count; i++) {
            HeroBattleUnits.BattleUnitList[i].SetWalk();
        }
        for (int i = 0; i < MonsterBattleUnits.BattleUnitList.Count; i++) {
            MonsterBattleUnits.BattleUnitList[i].SetWalk();
        }
        skillController.DoUnlock();
    }


    /// <summary>
    /// Skills lock on every win. Infinite mode fills the gauge in blocks of ten phases: phase 13
    /// gives 0.3, and phase 20 gives 0.
    /// </summary>
    public void HeroWin() {
        HeroBattleUnits.PlayWinAnimation();
        skillController.DoLock();
        if (isInfiMode) {
            nowBattleState = BattleState.Wait;
            nowPhase++;

            Singleton<GlobalUIManager>.GetInstance.phaseClearPanel.PanelOn(nowPhase);
            Singleton<GlobalUIManager>.GetInstance.battleGage.GageSet((nowPhase % 10) / 10f);
        } else {
            // Pre-increments the phase and compares it to the stage count. Equal means the last
            // wave was just cleared. With 5 waves, clearing phase 4 makes nowPhase 5 and wins the
            // stage.
            if (TargetEarth.GetBattleFieldInformation().StageInformations.Count == ++nowPhase) {
                nowBattleState = BattleState.GameOver;
                // Steps back to the last valid index, so later code reading the phase never goes
                // past the stage list.
                nowPhase--;
                Singleton<GlobalUIManager>.GetInstance.winPanel.WinPanelOn();
                TargetEarth.GetBattleFieldInformation().RemoveBuff();
                TargetEarth.SetStageTargetIndex(TargetEarth.GetStageTargetIndex() + 1);
                skillController.SkillControllerDown();
            } else {
                nowBattleState = BattleState.Wait;
                Singleton<GlobalUIManager>.GetInstance.phaseClearPanel.PanelOn(nowPhase);
                // Reaching this branch needs at least two waves, so the divisor is at least 1.
                // With 5 waves, phase 2 gives 0.5, and the boss phase 4 gives 1.0.
                Singleton<GlobalUIManager>.GetInstance.battleGage.GageSet(nowPhase / (float)(TargetEarth.GetBattleFieldInformation().StageInformations.Count - 1));
            }
        }
    }
    /// <summary>
    /// Called after HeroWin has advanced the phase. The new wave spawns 10 units right of the front
    /// hero, and only the stage's last phase goes through the boss reveal.
    /// </summary>
    public void GoNextPhase() {
        monsterSetter.XFirstPosition = HeroBattleUnits.GetFront(true).myTrf.position.x + 10f;
        MonsterBattleSetting();
        if (isInfiMode) {
            nowBattleState = BattleState.Gaming;
            AllSetWalk();
            CheckStartBuff();
        } else {
            if (TargetEarth.GetBattleFieldInformation().StageInformations.Count - 1 == nowPhase) {
                StartCoroutine(BossSee());
            } else {
                nowBattleState = BattleState.Gaming;
                AllSetWalk();
                CheckStartBuff();
            }
        }
    }

    public OneShotSound cameraReviewSound;
    public Transform PetsTrf;
    public SmoothFollow2D PetsFollower;
    /// <summary>
    /// Turns off follow mode and locks touch, then pans the camera over 3 s to the back monster
    /// while the warning plays. Next it slides the intro frame in from x -1242 to 0 and holds it
    /// for 0.3 s. The boss image then grows and fades while the frame slides out, with walking
    /// already started. Start buffs apply only after the frame is hidden.
    /// </summary>
    IEnumerator BossSee() {
        SetOffFrontFollow();
        StageMonstersInformation tmpData = TargetEarth.GetStageMonstersInformation(nowPhase);
        Singleton<GlobalUIManager>.GetInstance.TouchLockerOn();
        warningImageOn();
        yield return Singleton<GlobalUIManager>.GetInstance.mainCamTrf.DOMoveX(MonsterBattleUnits.GetBack().myTrf.position.x, 3f).SetEase(Ease.Linear).WaitForCompletion();
        warningImageOff();
        BossExplainFrame.gameObject.SetActive(true);
        HeroBasicData bossData = tmpData.GetBossMonster();
        bool hasPortrait = bossData.bossPortrait != null;
        bossNameText.SetText(bossData.HeroNameKey);
        // Uses the icon when the boss data has no portrait.
        if (hasPortrait) {
            bossImage.sprite = bossData.bossPortrait;
        } else {
            bossImage.sprite = bossData.icon;
        }
        bossImage.SetAlpha(1f);
        bossImage.SetNativeSize();
        bossImageTrf.localScale = Vector3.one * bossData.bossSize;
        BossExplainFrame.anchoredPosition = Vector2.right * -1242f;
        // A pivot of (0.5, 0) anchors the image at its bottom centre while it sits in the frame.
        bossImageTrf.pivot = Vector2.right * 0.5f;
        bossImageTrf.anchoredPosition = Vector2.right * 288f;
        bossExplainSound.Play();
        yield return BossExplainFrame.DOAnchorPosX(0f, 0.5f).SetEase(Ease.OutBack).WaitForCompletion();
        yield return new WaitForSeconds(0.3f);
        // Moves the image under the global UI root so it keeps growing and fading on screen while
        // its frame slides away.
        bossImageTrf.SetParent(Singleton<GlobalUIManager>.GetInstance.myTrf);
        bossImageTrf.pivot = Vector2.one * 0.5f;
        // With the pivot moved from the bottom to the centre, shifting up by half the scaled height
        // keeps the image from jumping on screen.
        bossImageTrf.anchoredPosition += new Vector2(0f, bossImageTrf.sizeDelta.y * 0.5f * bossImageTrf.localScale.y);
        bossImageTrf.DOScale(Vector3.one * 6f, 0.3f);
        bossImage.DOFade(0f, 0.3f);
        Singleton<GlobalUIManager>.GetInstance.TouchLockerOff();
        nowBattleState = BattleState.Gaming;
        AllSetWalk();
        SetOnFrontFollow();
        yield return BossExplainFrame.DOAnchorPosX(1242f, 0.3f).SetEase(Ease.Linear).WaitForCompletion();
        // Puts the image back under the frame for the next boss reveal.
        bossImageTrf.SetParent(BossExplainFrame);
        BossExplainFrame.gameObject.SetActive(false);
        CheckStartBuff();
        yield break;
    }
    /// <summary>
    /// Halves the orthographic size around lastTrf and sets the time scale to 0.1. The wait of 3 *
    /// 0.1 scaled seconds takes about 3 real seconds. The restore tweens use SetUpdate(true), so
    /// they run on unscaled time: the time scale, camera position (0, 0, -10) and zoom return over
    /// 1 second.
    /// </summary>
    IEnumerator winAni(Transform lastTrf) {
        float timeScale = 0.1f;
        float speed = 1f;
        float tmpSpeed = speed;
        float tmpOrt = Camera.main.orthographicSize;
        Camera.main.orthographicSize = tmpOrt / 2;
        Vector3 mainCamPos = lastTrf.position;
        mainCamPos.z = -10;
        Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position = mainCamPos;
        Time.timeScale = timeScale;
        yield return new WaitForSeconds(3f * Time.timeScale);
        DOTween.To(() => Time.timeScale, x => Time.timeScale = x, speed, tmpSpeed).SetUpdate(true).SetEase(Ease.Linear);

        Singleton<GlobalUIManager>.GetInstance.mainCamTrf.DOMove(Vector3.back * 10f, tmpSpeed).SetUpdate(true);
        Camera.main.DOOrthoSize(tmpOrt, tmpSpeed).SetUpdate(true);
    }
    /// <summary>
    /// Splits the current wave's total exp among the sortie heroes: 300 exp for 3 heroes gives each
    /// one 100. Level-up popups show only for heroes that leveled and are alive.
    /// </summary>
    void AddExp() {
        float exp = TargetEarth.GetStageMonstersInformation(nowPhase).GetTotalExp() / AreaManager.GetInstance.flightArea.HaveHeroes.Count;
        for (int i = 0; i < AreaManager.GetInstance.flightArea.HaveHeroes.Count; i++) {
            HeroData hero = Singleton<DataManager>.GetInstance.myHaveHeroes[AreaManager.GetInstance.flightArea.HaveHeroes[i]];
            if (hero.AddExpPoint(exp)) {
                if (!hero.isDead) {
                    PopUpText popUpText = Singleton<GlobalUIManager>.GetInstance.myLevelUpPopUpManager.PopObject();
                    popUpText.LevelUpText(hero.myBattleHero.HeroTrf.position, hero.Level, false);
                }
            }
        }
    }
    /// <summary>
    /// Ends the battle as lost: the monsters play their win animation, follow mode stops and the
    /// skill bar is lowered.
    /// </summary>
    public void MonsterWin() {
        nowBattleState = BattleState.GameOver;
        MonsterBattleUnits.PlayWinAnimation();
        SetOffFrontFollow();
        Singleton<GlobalUIManager>.GetInstance.losePanel.LoseAnimation();
        skillController.SkillControllerDown();
    }

    /// <summary>
    /// Returns true only the first time a key is seen since the last ClearAll.
    /// </summary>
    public bool CheckOnce(string checkKey) {
        if (onceChecker.Contains(checkKey)) {
            return false;
        } else {
            onceChecker.Add(checkKey);
            return true;
        }
    }

    /// <summary>
    /// Resets the phase to 0 and the monster start x to 5, then empties both teams, revive
    /// callbacks, once-keys and skill buttons.
    /// </summary>
    public void ClearAll() {
        nowPhase = 0;
        monsterSetter.XFirstPosition = 5f;
        reviveDelegater.Clear();
        onceChecker.Clear();
        HeroBattleUnits.ClearUnitInfos();
        MonsterBattleUnits.ClearUnitInfos();
        skillController.ClearBtnInformations();
    }
    /// <summary>
    /// Has to run before BattleStartAnim. It clears old state, parks the camera at (-7, 100),
    /// builds monsters and then heroes, and hides the heroes until their warp. In stage mode the
    /// stage buff added here is removed by HeroWin when the stage is cleared.
    /// </summary>
    public void BattleInitSetting() {
        skillController.DoLock();
        ClearAll();
        isReviveUse = false;
        Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position = new Vector3(-7f, 100f, -10f);
        MonsterBattleSetting();
        HeroBattleSetting();
        AllHide();
        skillController.InitSP();
        Singleton<GlobalUIManager>.GetInstance.battleGage.GageSet(0f);
        if (!isInfiMode) {
            TargetEarth.GetBattleFieldInformation().AddBuff();
        }
    }
    public void AllBackGourndOff() {
        for (int i = 0; i < Backgrounds.Length; i++) {
            Backgrounds[i].SetActive(false);
        }
    }
    /// <summary>
    /// Slides the banner from x -979 to the centre over moveTime with an overshoot. It then fades
    /// it and scales it to 5x over FadeTime before turning it off, about 1 second in all.
    /// </summary>
    public void FightTextOnAnim() {
        FightUiTrf.gameObject.SetActive(true);

        FightUiImage.color = Color.white;
        FightUiTrf.localScale = Vector2.one;
        Vector3 pos = FightUiTrf.anchoredPosition;
        pos.x = -979f;
        FightUiTrf.anchoredPosition = pos;
        Singleton<SoundManager>.GetInstance.fightSound.Play();
        FightUiTrf.DOAnchorPosX(0f, moveTime).SetEase(Ease.OutBack).OnComplete(() => {
            FightUiImage.DOFade(0f, FadeTime);
            FightUiTrf.DOScale(5f, FadeTime).OnComplete(() => {
                FightUiTrf.gameObject.SetActive(false);
            });
        });
    }
    /// <summary>
    /// Runs after Update has moved the units, so the camera uses this frame's positions. The pets
    /// track the front hero offset by (-3, 3) but keep their own y, so they follow only sideways.
    /// </summary>
    void LateUpdate() {
        if (FollowOn) {
            CamFollowUnit = HeroBattleUnits.GetFront(true);
            if (CamFollowUnit == null) {
                return;
            }
            Vector3 resultPos = CamFollowUnit.transform.position + new Vector3(-3f, 3f);
            resultPos.y = PetsTrf.position.y;
            PetsFollower.DoFollowPosition(resultPos);
            mainCamFollower.DoFollow(CamFollowUnit.HeroTrf);
        }
    }

    /// <summary>
    /// Ignored once the battle is over. Time stops while the popup is open, and either answer sets
    /// the time scale back to 1.
    /// </summary>
    public void DoEscapeAsk() {
        if (nowBattleState == BattleState.GameOver) {
            return;
        }
        Time.timeScale = 0f;
        Singleton<GlobalUIManager>.GetInstance.SetPopUpPanel(Singleton<LocaleManager>.GetInstance.GetValue("UI.PopUpButton.BackTo"), () => {
            DoEscape();
            Time.timeScale = 1f;
        }, () => {
            Time.timeScale = 1f;
        }, Singleton<LocaleManager>.GetInstance.GetValue("UI.PopUpButton.Yes"), Singleton<LocaleManager>.GetInstance.GetValue("UI.PopUpButton.No"));
    }
    public void DoEscape() {
        StartCoroutine(DoEscapeC());
    }

    /// <summary>
    /// Setting GameOver first makes DoEscapeAsk ignore further requests and stops the other battle
    /// flows from acting. The heroes warp out and any waiting phase-clear panel closes before the
    /// return to the base room 0.5 s later.
    /// </summary>
    IEnumerator DoEscapeC() {
        nowBattleState = BattleState.GameOver;
        AllSetIdle();
        AllGoWarp();
        if (Singleton<GlobalUIManager>.GetInstance.phaseClearPanel.isPhaseWait) {
            Singleton<GlobalUIManager>.GetInstance.phaseClearPanel.SetDisactive();
            Singleton<GlobalUIManager>.GetInstance.phaseClearPanel.OffAni();
        }
        yield return new WaitForSeconds(0.5f);
        Singleton<GameManager>.GetInstance.GoBaseRoomAnimation(false);
    }
}
