/*
 * Drives one hero figure inside the room scene. It loads the hero's saved state and x position
 * from its DataManager entry, drops it into an area, and runs that area's activity: mining,
 * training at a sandbag, healing or flying. Each activity fills a gauge and shows a malpoong that
 * is collected by tapping or by a timer. Pointer handlers let the player pick the hero up, drag
 * it, and drop it into an area, onto a hero in another area to swap places, or into the shelter.
 * Init leads to AreaFall, which tweens the hero down and then calls StartAreaAction. Dragging sets
 * Flying through SetFlyingState, and OnEndDrag chooses the outcome. The methods share myHeroData,
 * targetArea, lastPosition and the fever, swap, shelter and malPoongTouch flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using Sirenix.OdinInspector;

/// <summary>
/// The pointer handlers share malPoongTouch: a pointer-down that collects a malpoong sets it, and
/// the click that follows then skips opening the unit information panel.
/// </summary>
public class RoomHeroes : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    public RoomHeroPoolManager myPoolManager;

    /// <summary>
    /// Index into DataManager.myHaveHeroes. Areas use it to register the hero, and missiles carry
    /// it.
    /// </summary>
    public int myHeroHaveDataNumber;

    public HeroData myHeroData;

    public Animator HeroAnimator;

    public Area targetArea;

    public Transform HeroTrf;

    public Transform HeroInTrf;

    public Transform myTrf;

    public SpriteRenderer myRen;

    public TextMeshPro LevelText;

    public DrainedIcon myDrainedIcon;

    /// <summary>
    /// Offset from the pointer's world hit point to the hero's position. OnDrag adds it so the hero
    /// keeps its grab offset instead of snapping its pivot to the pointer.
    /// </summary>
    private Vector3 pivotPosition;

    /// <summary>
    /// Position recorded on pointer down. ReturnToOriginPosition tweens back here, and
    /// ChangePosition overwrites the swapped hero's copy.
    /// </summary>
    private Vector3 lastPosition;

    public HeroBasicData tmpData;

    /// <summary>
    /// Walk tween toward the sandbag. eraseRoomFunctions kills it if it is still playing.
    /// </summary>
    private Tween XmoveTween;

    private bool isFeverModeOn;

    /// <summary>
    /// Length in seconds of a timed fever. FeverCor counts feverPoint down from this value.
    /// </summary>
    private float feverTime = 5f;

    private Coroutine feverCor;

    private float feverPoint;

    public Gage feverGage;

    /// <summary>
    /// While set, AreaFall accepts a drop only into oneRoomTarget, and the shelter button sends the
    /// hero back instead of storing it.
    /// </summary>
    private bool isOneRoomModeOn;

    private Area oneRoomTarget;

    private Coroutine healingLoop;

    private Coroutine trainingLoop;

    private Coroutine miningLoop;

    /// <summary>
    /// The waits are cached so the healing loop does not allocate a new one each tick. A tick is
    /// 0.3 s normally and 0.15 s during fever.
    /// </summary>
    private WaitForSeconds healingTime = new WaitForSeconds(0.3f);

    private WaitForSeconds healingTimeHalf = new WaitForSeconds(0.15f);

    [HideInInspector]
    public SandBag mySandBag;

    public Transform MissileTrf;

    public MissilePoolManager myMissilePoolManager;
    public bool isRight;

    public Gage mineGage;

    public MineMalpoong mineMalpoong;

    public Gage expGage;

    public Gage trainingGage;

    public Malpoong trainingMalpoong;

    public Gage healingGage;

    public Gage hpGage;

    public Malpoong healingMalpoong;

    public GameObject AngelRing;

    public Malpoong changeMalpoong;

    public Malpoong DoorInMalpoong;

    public Malpoong DoorOutMalpoong;

    public GameObject myFlame;

    public GameObject myShadow;

    public SpriteRenderer myShadowRen;

    /// <summary>
    /// When true, all three drag handlers return at once.
    /// </summary>
    private bool moveLock;

    /// <summary>
    /// Set while the dragged hero hovers over a hero in a different area. OnEndDrag then swaps the
    /// two.
    /// </summary>
    private bool ChangeModeOn;

    private GameObject changeTargetRoomHero;

    private RoomHeroes changeTargetRoomHeroInformation;

    /// <summary>
    /// Set while the drop would send the hero into the shelter. DoorOutMalpoong is shown for as
    /// long as it holds.
    /// </summary>
    private bool inToShelterOn;

    public bool malPoongTouch;

    public float bubbleSpeed = 64f;

    /// <summary>
    /// Seconds before a shown malpoong is collected automatically through GetByMalpoongTimer.
    /// </summary>
    private float malPoongTime = 3f;

    /// <summary>
    /// Cleared by every GetMalpoong call, so a timer that fires after a tap has already collected
    /// does nothing.
    /// </summary>
    private bool isMalpoongTimerOn;

    private Malpoong targetMalpoong;

    private void Awake()
    {
        // Caches the transform and the animator's sprite renderer, which the sorting-layer methods
        // change.
        myTrf = base.transform;
        myRen = HeroAnimator.GetComponent<SpriteRenderer>();
        // Gives the three malpoongs the shared counter texts from DataManager. The methods below
        // raise and lower those counters in pairs.
        mineMalpoong.myMalpoongText = Singleton<DataManager>.GetInstance.GoldMalpoongText;
        healingMalpoong.myMalpoongText = Singleton<DataManager>.GetInstance.HeartMalpoongText;
        trainingMalpoong.myMalpoongText = Singleton<DataManager>.GetInstance.TrainingMalpoongText;
    }

    public void LevelTextSet()
    {
        // Sets the level label, and colours it by level through DataDictionary.
        LevelText.text = "Lv. " + myHeroData.Level;
        LevelText.color = Singleton<DataDictionary>.GetInstance.GetTargetColor(myHeroData.Level);
    }

    public void SetHeroNum(int heroNumber)
    {
        // Besides storing the data entry, writes this object back into it as myRoomHero, so the
        // data entry can reach its room figure.
        myHeroHaveDataNumber = heroNumber;
        myHeroData = Singleton<DataManager>.GetInstance.myHaveHeroes[heroNumber];
        Singleton<DataManager>.GetInstance.myHaveHeroes[heroNumber].myRoomHero = this;
        LevelTextSet();
    }

    public void Init(int haveDataNumber)
    {
        // Order matters: SetHeroNum must run before tmpData is read, because the lookup uses
        // myUniqueHeroNumber. LoadMyState must also run before the InDictionary check.
        myHeroHaveDataNumber = haveDataNumber;
        SetLeft();
        SetHeroNum(myHeroHaveDataNumber);
        tmpData = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[myHeroData.myUniqueHeroNumber];
        myHeroData.LoadMyState();
        // Heroes stored in the dictionary go straight back to the pool and are never shown.
        if (myHeroData.myState == HeroRoomState.InDictionary)
        {
            PushObject();
            return;
        }
        // Activates the hero and places it on its saved area's ground. It then resets the gauges
        // and lets AreaFall pick the nearest area at that height and start its activity. Last, it
        // shows the angel ring if the hero is dead.
        base.gameObject.SetActive(true);
        LoadRoomPosi();
        GageInit();
        AreaFall();
        SetDeadIfDie();
    }

    public void LoadRoomPosi()
    {
        // The state's integer value indexes AreaManager.myAreas, so the HeroRoomState order and
        // the area list order have to match.
        myTrf.position = new Vector2(myHeroData.Xposi, AreaManager.GetInstance.myAreas[(int)myHeroData.myState].groundNeedYValue);
    }

    public void LoadRoomRandomPosi()
    {
        // Picks a random x inside the room bounds and saves it before placing the hero on the
        // ground of its current state's area.
        myHeroData.Xposi = Random.Range(AreaManager.GetInstance.minRoomPosition.x, AreaManager.GetInstance.maxRoomPosition.x);
        myHeroData.SaveXPosi();
        myTrf.position = new Vector2(myHeroData.Xposi, AreaManager.GetInstance.myAreas[(int)myHeroData.myState].groundNeedYValue);
    }

    public void LoadRoomTargetPosi(Vector3 targetPosition)
    {
        // Only x is saved, but the full target position, including y and z, is applied to the
        // transform.
        myHeroData.Xposi = targetPosition.x;
        myHeroData.SaveXPosi();
        myTrf.position = targetPosition;
    }

    private void GageInit()
    {
        // Fills every gauge from saved data, then hides them all. The area setup that runs after
        // AreaFall shows only the ones it needs.
        SetMineGage();
        SetTrainingGage();
        SetExpGage();
        SetHPGage();
        SetHealingGage();
        HideAllGage();
        HideAllMalpoong();
    }

    public void PushThis()
    {
        // Resets the position before handing the object back to the pool, so the next user does
        // not inherit it.
        myTrf.position = Vector2.zero;
        myPoolManager.PushObject(this);
        base.gameObject.SetActive(false);
    }

    public void SetFlyingState()
    {
        // eraseRoomFunctions must run before the state becomes Flying, because it stops the
        // healing loop only while the state still reads Healing.
        eraseRoomFunctions();
        myHeroData.myState = HeroRoomState.Flying;
        HeroAnimator.speed = 1f;
        HeroAnimator.SetInteger("State", 0);
        // Raises the sprite and shadow above the UI sorting layer while the hero is carried.
        SetLayerUI();
        ShadowOff();
        // The collider is turned off so the drag raycast can hit other heroes and buttons under
        // the pointer. AreaFall and the OnEndDrag return paths turn it back on.
        GetComponent<Collider2D>().enabled = false;
    }

    /// <summary>
    /// Clears whatever the current area set up: gauges, malpoongs (lowering their counters), the
    /// animation, the healing loop, fever and any sandbag walk.
    /// </summary>
    private void eraseRoomFunctions()
    {
        HideAllGage();
        HideAllMalpoong();
        HeroAnimator.SetInteger("State", 0);
        if (myHeroData.myState == HeroRoomState.Healing && healingLoop != null)
        {
            StopCoroutine(healingLoop);
        }
        if (isFeverModeOn)
        {
            FeverModeOff();
        }
        // A walk killed halfway never reaches SetInTrainingAtSandBag, which is what normally turns
        // the hero left again, so the facing is reset here.
        if (XmoveTween != null && XmoveTween.IsPlaying())
        {
            if (isRight)
            {
                SetLeft();
            }
            XmoveTween.Kill();
        }
    }

    public void SetInHospital()
    {
        // A dead hero skips the healing animation and the healing loop, but the healing and HP
        // gauges still show.
        if (!myHeroData.isDead)
        {
            HeroAnimator.SetInteger("State", 4);
        }

        healingGage.OnGage();
        hpGage.OnGage();

        if (!myHeroData.isDead)
        {
            healingLoop = StartCoroutine(HealingLoop());
        }

        // While the boss is burning, fever starts without a countdown (isPercent false). It lasts
        // until FeverModeOff is called.
        if (Singleton<GlobalUIManager>.GetInstance.boss.isBurningOn)
        {
            FeverModeOn(false);
        }
        Singleton<GlobalUIManager>.GetInstance.boss.RoomTalkOn(AreaManager.GetInstance.hospitalArea);
    }

    private void MakeAnimationHit()
    {
        // Animator State values used here: 0 in the resets and drained state, 1 for the walk to
        // the sandbag, 2 for hitting, 3 for mining and 4 for the hospital.
        HeroAnimator.SetInteger("State", 2);
    }

    private void MakeAnimationMining()
    {
        HeroAnimator.SetInteger("State", 3);
    }

    public void SetInMine()
    {
        mineGage.OnGage();
        hpGage.OnGage();
        // A mine gauge that was saved as full shows its malpoong at once, and the gauge is hidden
        // in its place.
        if (myHeroData.nowMinePercent >= 1f)
        {
            OnMineMalpoong();
            mineGage.OffGage();
        }

        if (Singleton<GlobalUIManager>.GetInstance.boss.isBurningOn)
        {
            FeverModeOn(false);
        }

        // Fever is decided before the animation, because fever lets a hero with 0 HP keep mining
        // instead of showing as drained.
        if (myHeroData.nowHP > 0f || isFeverModeOn)
        {
            MakeAnimationMining();
        }
        else
        {
            SetDrained();
        }
        Singleton<GlobalUIManager>.GetInstance.boss.RoomTalkOn(AreaManager.GetInstance.mineArea);
    }

    public void SetInTraining()
    {
        HeroAnimator.SetInteger("State", 1);
        // Asks the gym for the free sandbag x for this hero. The hero then walks there
        // horizontally and starts hitting when the walk ends.
        float usableSandBagPositionX = AreaManager.GetInstance.GYMArea.GetUsableSandBagPositionX(myHeroHaveDataNumber);
        // Faces right only when the sandbag is to the right; SetInTrainingAtSandBag resets to left
        // when the walk ends.
        if (usableSandBagPositionX > base.transform.position.x)
        {
            SetRight();
        }
        // The speed is in units per second because of SetSpeedBased: 12 while the boss is burning,
        // 6 otherwise.
        XmoveTween = base.transform.DOMoveX(usableSandBagPositionX, Singleton<GlobalUIManager>.GetInstance.boss.isBurningOn ? 12 : 6, false).SetSpeedBased().SetEase(Ease.Linear)
            .OnComplete(delegate
            {
                SetInTrainingAtSandBag();
            });

        if (Singleton<GlobalUIManager>.GetInstance.boss.isBurningOn)
        {
            FeverModeOn(false);
        }
        Singleton<GlobalUIManager>.GetInstance.boss.RoomTalkOn(AreaManager.GetInstance.GYMArea);
    }

    /// <summary>
    /// Runs when the walk ends. From here the hero hits the sandbag if it has HP or is in fever,
    /// and otherwise shows as drained.
    /// </summary>
    public void SetInTrainingAtSandBag()
    {
        trainingGage.OnGage();
        expGage.OnGage();
        hpGage.OnGage();
        if (myHeroData.nowHP > 0f || isFeverModeOn)
        {
            SpeedSetByState();
            MakeAnimationHit();
        }
        else
        {
            SetDrained();
        }
        // Always ends facing left, whatever side the walk came from.
        SetLeft();
    }

    /// <summary>
    /// The mine gauge always advances. HP is spent only outside fever and while no mine malpoong is
    /// waiting.
    /// </summary>
    public void DoMine()
    {
        AddMineGagePoint();
        if (!isFeverModeOn)
        {
            if (!mineMalpoong.isMalpoongOn)
            {
                int mineralValue = AreaManager.GetInstance.mineArea.GetMineralValue(myHeroData);
                if (AreaManager.GetInstance.mineArea.isBurningOn)
                {
                    mineralValue = (int)(mineralValue * AreaManager.GetInstance.mineArea.multipleValue);
                }
                float amount;
                // The cost is a fifth of the mineral value, capped at a fifth of full HP. For
                // example, mineral 23 with full HP 100 gives -23/5 = -4 by integer division.
                // Mineral 80 with full HP 50 gives -10.
                if (myHeroData.GetFullHp() >= mineralValue)
                {
                    amount = -mineralValue / 5;
                }
                else
                {
                    amount = -myHeroData.GetFullHp() / 5f;
                }

                myHeroData.HpValuePlus(amount);
                SetHPGage();
            }
            if (!isFeverModeOn && myHeroData.nowHP == 0f)
            {
                SetDrained();
            }
        }
        if (AreaManager.GetInstance.mineArea.isSoundOn)
        {
            Singleton<SoundManager>.GetInstance.mineSound.Play();
        }
    }

    /// <summary>
    /// isPercent true starts the 5 s countdown with a visible gauge. false gives fever with no
    /// gauge and no end of its own. SpeedSetByState doubles the animation speed.
    /// </summary>
    public void FeverModeOn(bool isPercent = true)
    {
        isFeverModeOn = true;
        myFlame.SetActive(true);
        SpeedSetByState();
        if (isPercent)
        {
            feverGage.OnGage();
            feverCor = StartCoroutine(FeverCor());
        }
    }

    public void FeverModeOff()
    {
        // The flag check makes repeated calls harmless. SpeedSetByState runs after the flag is
        // cleared, so normal speed returns.
        if (isFeverModeOn)
        {
            isFeverModeOn = false;
            myFlame.SetActive(false);
            feverGage.OffGage();
            if (feverCor != null)
            {
                StopCoroutine(feverCor);
            }
            SpeedSetByState();
        }
    }

    /// <summary>
    /// Acts only at exactly 0 HP. HpPlus calls it before adding HP, so a drained hero drops the
    /// drained icon and resumes its work animation.
    /// </summary>
    public void MakeHp0Work()
    {
        if (myHeroData.nowHP == 0f)
        {
            SetNotDrained();
            if (myHeroData.myState == HeroRoomState.Mining)
            {
                MakeAnimationMining();
            }
            else if (myHeroData.myState == HeroRoomState.Training)
            {
                MakeAnimationHit();
            }
        }
    }

    /// <summary>
    /// Counts feverPoint down by frame time. At 60 fps the 5 s fever lasts about 300 frames. The
    /// value is clamped to 0 so the gauge is drawn empty, and then fever ends.
    /// </summary>
    private IEnumerator FeverCor()
    {
        feverPoint = feverTime;
        while (true)
        {
            feverPoint -= Time.deltaTime;
            if (feverPoint <= 0f)
            {
                feverPoint = 0f;
                SetFeverGage();
                break;
            }
            SetFeverGage();
            yield return null;
        }
        FeverModeOff();
    }

    public void SetFeverGage()
    {
        // Besides drawing the gauge, this saves current HP on every countdown frame.
        feverGage.SetGage(feverPoint, feverTime);
        myHeroData.SaveNowHp();
    }

    public void OneRoomModeOn(Area targetArea)
    {
        isOneRoomModeOn = true;
        oneRoomTarget = targetArea;
    }

    public void OneRoomModeOff()
    {
        isOneRoomModeOn = false;
    }

    /// <summary>
    /// Drops the hero into the area nearest its current y. The hero is removed from its previous
    /// area first, so re-adding to the same area does not count it twice.
    /// </summary>
    public void AreaFall()
    {
        // The drop area is the one nearest in height.
        Area targetArea = AreaManager.GetInstance.GetNearestArea(base.transform.position.y);
        GetComponent<Collider2D>().enabled = true;
        EraseTargetAreaInformation();
        // With no area found, or the wrong one in one-room mode, the hero returns to lastPosition.
        // The targetArea field is unchanged, so the hero is re-added to its previous area.
        if (targetArea == null)
        {
            ReturnToOriginPosition();
        }
        else if (isOneRoomModeOn)
        {
            if (oneRoomTarget == targetArea)
            {
                // In one-room mode the result of AddHeroInArea is not checked, so a full room does
                // not show the RoomFull popup.
                targetArea.AddHeroInArea(myHeroHaveDataNumber);
                this.targetArea = targetArea;
                MoveToTargetPosition();
            }
            else
            {
                ReturnToOriginPosition();
            }
        }
        else if (targetArea.AddHeroInArea(myHeroHaveDataNumber) >= 0)
        {
            this.targetArea = targetArea;
            MoveToTargetPosition();
        }
        else
        {
            PopUpText popUpText = Singleton<GlobalUIManager>.GetInstance.myPopUpTextPoolManager.PopObject();
            popUpText.UpText(targetArea.myTrf.position, Singleton<LocaleManager>.GetInstance.GetValue("System.PopUpMessage.RoomFull"));
            ReturnToOriginPosition();
        }
    }

    /// <summary>
    /// The targetArea field is kept, so ReturnToOriginPosition can register the hero in the same
    /// area again.
    /// </summary>
    public void EraseTargetAreaInformation()
    {
        if (targetArea != null)
        {
            targetArea.RemoveHeroInArea(myHeroHaveDataNumber);
        }
    }

    /// <summary>
    /// Takes the new state from the area, runs that state's setup, and saves the state. Flying
    /// areas only show the HP gauge and the boss talk.
    /// </summary>
    private void StartAreaAction()
    {
        SetLayerDefault();
        ShadowOn();
        myHeroData.myState = targetArea.inthisAreaHeroState;
        if (myHeroData.myState == HeroRoomState.Flying)
        {
            hpGage.OnGage();
            Singleton<GlobalUIManager>.GetInstance.boss.RoomTalkOn(AreaManager.GetInstance.flightArea);
        }
        else if (myHeroData.myState == HeroRoomState.Healing)
        {
            SetInHospital();
        }
        else if (myHeroData.myState == HeroRoomState.Mining)
        {
            SetInMine();
        }
        else if (myHeroData.myState == HeroRoomState.Training)
        {
            SetInTraining();
        }
        myHeroData.SaveMyState();
    }

    /// <summary>
    /// Same as StartAreaAction except that a trainer starts at the sandbag with no walk, and a
    /// flying area shows no boss talk.
    /// </summary>
    public void StartAreaActionInPlace()
    {
        SetLayerDefault();
        ShadowOn();
        myHeroData.myState = targetArea.inthisAreaHeroState;
        if (myHeroData.myState == HeroRoomState.Flying)
        {
            hpGage.OnGage();
        }
        else if (myHeroData.myState == HeroRoomState.Healing)
        {
            SetInHospital();
        }
        else if (myHeroData.myState == HeroRoomState.Mining)
        {
            SetInMine();
        }
        else if (myHeroData.myState == HeroRoomState.Training)
        {
            SetInTrainingAtSandBag();
        }
        myHeroData.SaveMyState();
    }

    private void ReturnToOriginPosition()
    {
        // Registers the hero again in its targetArea, then tweens it back at 24 units per second
        // before restarting the area action.
        targetArea.AddHeroInArea(myHeroHaveDataNumber);
        base.transform.DOMove(lastPosition, 24f, false).SetSpeedBased().OnComplete(delegate
        {
            StartAreaAction();
        });
    }

    private void MoveToTargetPosition()
    {
        // Kills any transform tween still running, such as a return tween, before the drop starts.
        base.transform.DOKill();
        // Only y moves: the hero falls straight down to the area ground at 10 units per second,
        // keeping the x where it was released.
        base.transform.DOMoveY(targetArea.groundNeedYValue, 10f, false).SetEase(Ease.Linear).SetSpeedBased().OnComplete(delegate
        {
            StartAreaAction();
        });
    }

    private IEnumerator HealingLoop()
    {
        while (true)
        {
            // The loop ends itself once the state leaves Healing, and ends any fever. This lets
            // InTheRoom stop healing without calling StopCoroutine.
            if (myHeroData.myState != HeroRoomState.Healing)
            {
                if (isFeverModeOn)
                {
                    FeverModeOff();
                }
                yield break;
            }
            // Each tick adds 0.2 healing percent, but only while no healing malpoong is waiting to
            // be collected.
            if (!healingMalpoong.isMalpoongOn)
            {
                AddHealingGagePoint();
            }
            if (isFeverModeOn)
            {
                yield return healingTimeHalf;
            }
            else
            {
                yield return healingTime;
            }
        }
    }

    private IEnumerator TrainingLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
        }
    }

    private IEnumerator MiningLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void SpeedSetByState()
    {
        // Trainers use GameManager.baseRoomPunchingSpeed, doubled during fever. Every other state
        // runs at 1, or 2 during fever.
        if (myHeroData.myState == HeroRoomState.Training)
        {
            if (isFeverModeOn)
            {
                HeroAnimator.speed = Singleton<GameManager>.GetInstance.baseRoomPunchingSpeed * 2f;
            }            
                   else
            {
                HeroAnimator.speed = Singleton<GameManager>.GetInstance.baseRoomPunchingSpeed;
            }
        }
        else if (isFeverModeOn)
        {
            HeroAnimator.speed = 2f;
        }
        else
        {
            HeroAnimator.speed = 1f;
        }
    }

    public void HitSandBagRanged()
    {
        Missile missile = myMissilePoolManager.PopObject();
        missile.myHeroNumber = myHeroHaveDataNumber;
        // Without an assigned MissileTrf the hero transform is used, and it is kept for later
        // shots.
        if (MissileTrf == null)
        {
            MissileTrf = HeroTrf;
        }
        missile.transform.position = MissileTrf.transform.position;
        missile.gameObject.SetActive(true);
        // The missile gets the hero index and the facing side. Unlike the melee hit, this path
        // does not check for the Training state.
        missile.TrainingMissileShoot(isRight);
        if (!isFeverModeOn && !trainingMalpoong.isMalpoongOn)
        {
            HitSandbagHpMinus();
        }
        SetHPGage();
        if (!isFeverModeOn && myHeroData.nowHP == 0f)
        {
            SetDrained();
        }
    }

    public void HitSandBagMelee()
    {
        // Melee hits only count while the hero is in the Training state.
        if (myHeroData.myState == HeroRoomState.Training)
        {
            mySandBag.SandBagRotMeele();
            if (!isFeverModeOn && !trainingMalpoong.isMalpoongOn)
            {
                HitSandbagHpMinus();
            }
            SetHPGage();
            if (!isFeverModeOn && myHeroData.nowHP == 0f)
            {
                SetDrained();
            }
        }
    }

    private void SetDrained()
    {
        if (myDrainedIcon != null)
        {
            myDrainedIcon.DoOn();
        }
        // Setting the animator to State 0 stops the work animation until MakeHp0Work starts it
        // again.
        HeroAnimator.SetInteger("State", 0);
    }

    private void SetNotDrained()
    {
        if (myDrainedIcon != null)
        {
            myDrainedIcon.DoOff();
        }
    }

    /// <summary>
    /// Uses the same rule as mining: a fifth of the training efficiency, capped at a fifth of full
    /// HP. For example, efficiency 12 with a burning multiple of 1.5 gives 18, and with full HP 200
    /// that is -18/5 = -3 HP.
    /// </summary>
    private void HitSandbagHpMinus()
    {
        int value = AreaManager.GetInstance.GYMArea.GetTrainingEfficiency();
        if (AreaManager.GetInstance.GYMArea.isBurningOn)
        {
            value = (int)(value * AreaManager.GetInstance.GYMArea.multipleValue);
        }
        float amount;
        if (myHeroData.GetFullHp() >= value)
        {
            amount = -value / 5;
        }
        else
        {
            amount = -myHeroData.GetFullHp() / 5f;
        }

        myHeroData.HpValuePlus(amount);
    }

    public void SetLeft()
    {
        isRight = false;
        // Left is a 180° turn around y, and right is no rotation. isRight decides which way
        // missiles fly.
        HeroTrf.localEulerAngles = Vector3.up * 180f;
    }

    public void SetRight()
    {
        isRight = true;
        HeroTrf.localEulerAngles = Vector3.zero;
    }

    private void HideAllGage()
    {
        mineGage.OffGage();
        trainingGage.OffGage();
        expGage.OffGage();
        healingGage.OffGage();
        hpGage.OffGage();
        feverGage.OffGage();
        // Also hides the drained icon.
        SetNotDrained();
    }

    private void HideAllMalpoong()
    {
        // Every malpoong that is hidden also lowers its shared counter, pairing it with the raise
        // done when it was shown.
        if (mineMalpoong.isMalpoongOn)
        {
            mineMalpoong.OffMalpoong();
            Singleton<DataManager>.GetInstance.GoldMalpoongText.MalpoongValueDown();
        }
        if (trainingMalpoong.isMalpoongOn)
        {
            trainingMalpoong.OffMalpoong();
            Singleton<DataManager>.GetInstance.TrainingMalpoongText.MalpoongValueDown();
        }
        if (healingMalpoong.isMalpoongOn)
        {
            healingMalpoong.OffMalpoong();
            Singleton<DataManager>.GetInstance.HeartMalpoongText.MalpoongValueDown();
        }
    }

    public void AddMineGagePoint()
    {
        if (!mineMalpoong.isMalpoongOn)
        {
            // Each call adds 0.2. The malpoong appears only while the hero is still Mining.
            // SetMineGage runs on every call and saves the percent.
            if (myHeroData.addMinePercent(0.2f))
            {
                if (myHeroData.myState == HeroRoomState.Mining)
                {
                    myHeroData.SetMineMalpoong();
                    OnMineMalpoong();
                    mineGage.OffGage();
                }
            }
        }
        SetMineGage();
    }

    public void OnMineMalpoong()
    {
        // Sets the malpoong's look from lastMalPoongState. Gold and any other value use the gold
        // look.
        if (myHeroData.lastMalPoongState == mineMalpoongState.Diamond)
        {
            mineMalpoong.SetDiamond();
        }
        else if (myHeroData.lastMalPoongState == mineMalpoongState.Bronze)
        {
            mineMalpoong.SetBronze();
        }
        else if (myHeroData.lastMalPoongState == mineMalpoongState.Silver)
        {
            mineMalpoong.SetSilver();
        }
        else
        {
            mineMalpoong.SetGold();
        }
        Singleton<DataManager>.GetInstance.GoldMalpoongText.MalpoongValueUp();
        mineMalpoong.OnMalpoong();
        // Starts the automatic collection after malPoongTime seconds, unless the tutorial is
        // running.
        OnMalpoongTimer(mineMalpoong);
    }

    public void SetMineGage()
    {
        mineGage.SetGage(myHeroData.nowMinePercent, 1f);
        myHeroData.SaveNowMinePercent();
    }

    /// <summary>
    /// Gold starts at the mineral value, is multiplied while the mine burns, and is capped at full
    /// HP. The tier then applies: Silver multiplies by the silver value ×1.5, Gold by the gold
    /// value ×2.25, and other tiers keep the base. For example, mineral 40 with full HP 30 gives
    /// 30, and Silver with a silver value of 2 gives 90.
    /// </summary>
    public void GetMinePoint()
    {
        int goldValue = AreaManager.GetInstance.mineArea.GetMineralValue(myHeroData);
        if (AreaManager.GetInstance.mineArea.isBurningOn)
        {
            goldValue = (int)(goldValue * AreaManager.GetInstance.mineArea.multipleValue);
        }
        if (myHeroData.GetFullHp() < goldValue)
        {
            goldValue = (int)myHeroData.GetFullHp();
        }
        if (myHeroData.lastMalPoongState == mineMalpoongState.Silver)
        {
            goldValue = (int)(goldValue * AreaManager.GetInstance.mineArea.GetSilverValueValue(myHeroData) * 1.5f);
        }
        else if (myHeroData.lastMalPoongState == mineMalpoongState.Gold)
        {
            goldValue = (int)(goldValue * AreaManager.GetInstance.mineArea.GetGoldValueValue(myHeroData) * 2.25f);
        }

        AreaManager.GetInstance.GetMoneyAnimation(mineMalpoong.transform.position, goldValue);

        if (AreaManager.GetInstance.mineArea.myPet.myObj.activeSelf)
        {
            if (AreaManager.GetInstance.mineArea.GetGoldBonusByPet() > 0)
            {
                // The pet's share is the floor of gold times the pet bonus, with a minimum of 1.
                // It is paid when the pet's dot reaches the hero.
                int bonousMoneyValue = Mathf.FloorToInt(goldValue * AreaManager.GetInstance.mineArea.GetGoldBonusByPet());
                if(bonousMoneyValue <= 1)
                {
                    bonousMoneyValue = 1;
                }
                HealDot petDot = Singleton<PoolingManager>.GetInstance.healDotPoolManager.PopObject();
                petDot.MissileShoot(AreaManager.GetInstance.mineArea.myPet.myTrf, this, DotType.Gold, () =>
                {
                    AreaManager.GetInstance.GetMoneyAnimation(mineMalpoong.transform.position, bonousMoneyValue);
                });
            }
        }
        // A diamond drops when the roll is at or below the hero's luck. In the base room it jumps
        // out as a particle; elsewhere it is added directly.
        float diamondRoll = Random.Range(0f, 1f);
        if (diamondRoll <= AreaManager.GetInstance.mineArea.GetDiaLuckValue(myHeroData))
        {
            if (Singleton<GameManager>.GetInstance.nowRoomState == RoomState.BaseRoom)
            {
                Singleton<PoolingManager>.GetInstance.diaomndParticlePoolManager.DiaMondsJump(HeroTrf.position, 1, true);
            }
            else
            {
                Singleton<DataManager>.GetInstance.Diamond.PlusValue(1, true);
            }
        }
        Singleton<DataManager>.GetInstance.GoldMalpoongText.MalpoongValueDown();
        mineMalpoong.OffMalpoong();
        mineGage.OnGage();
        // The malpoong is gone, so the gauge starts again from 0. SetMineGage saves that value.
        myHeroData.nowMinePercent = 0f;
        SetMineGage();
        if (Singleton<GameManager>.GetInstance.nowRoomState == RoomState.BattleRoom)
        {
            Singleton<GlobalUIManager>.GetInstance.birdPanel.GoldTexts.PlusValue(goldValue);
        }
    }

    public void AddTrainingGagePoint()
    {
        // Unlike the mine version, the gauge is redrawn and saved only while no training malpoong
        // is showing.
        if (!trainingMalpoong.isMalpoongOn)
        {
            if (myHeroData.AddTrainingPercent(0.2f))
            {
                if (myHeroData.myState == HeroRoomState.Training)
                {
                    Singleton<DataManager>.GetInstance.TrainingMalpoongText.MalpoongValueUp();
                    trainingMalpoong.OnMalpoong();
                    OnMalpoongTimer(trainingMalpoong);
                    trainingGage.OffGage();
                }
            }
            SetTrainingGage();
        }
    }

    public void SetExpGage()
    {
        expGage.SetGage(myHeroData.nowExp, myHeroData.GetNeedExpValue());
        myHeroData.SaveNowExp();
    }

    public void SetTrainingGage()
    {
        trainingGage.SetGage(myHeroData.nowTrainingPercent, 1f);
        myHeroData.SaveNowTrainingPercent();
    }

    public void GetTrainingPoint()
    {
        // EXP is the floor of efficiency × (1 + fight-type buff + pet EXP bonus). For example, 10
        // × (1 + 0.5 + 0.25) = 17.5, which gives 17. A burning gym then multiplies and truncates
        // the result.
        int EXPValue = Mathf.FloorToInt(AreaManager.GetInstance.GYMArea.GetTrainingEfficiency() * (1 + AreaManager.GetInstance.GYMArea.TrainingEfficiencyData.myBuffListInformation.GetBuffValue(tmpData.myFightType) + AreaManager.GetInstance.GYMArea.GetExpBonusByPet()));
        if (AreaManager.GetInstance.GYMArea.isBurningOn)
        {
            EXPValue = (int)(EXPValue * AreaManager.GetInstance.GYMArea.multipleValue);
        }

        // 펫 보너스 exp값 더해주는 PART
        if (AreaManager.GetInstance.GYMArea.myPet.myObj.activeSelf)
        {
            if(AreaManager.GetInstance.GYMArea.GetExpBonusByPet() > 0)
            {
                HealDot petDot = Singleton<PoolingManager>.GetInstance.healDotPoolManager.PopObject();
                petDot.MissileShoot(AreaManager.GetInstance.GYMArea.myPet.myTrf, this, DotType.Exp, () =>
                {
                    // The delayed pet EXP is the gym pet's EXP bonus applied to the EXP value,
                    // and at least 1 is shown. The raw float is what is added.
                    float petExp = EXPValue * AreaManager.GetInstance.GYMArea.GetExpBonusByPet();
                    int shownPetExp = Mathf.FloorToInt(petExp);
                    if (shownPetExp < 1)
                    {
                        shownPetExp = 1;
                    }
                    AreaManager.GetInstance.GetExpAnimation(trainingMalpoong.transform.position, shownPetExp);
                    // When AddExpPoint reports true, a roll below the gym's bonus level-up
                    // percentage grants one extra LevelUp, and the popup is marked as critical.
                    if (myHeroData.AddExpPoint(petExp))
                    {
                        bool isCritical = false;
                        float bonusLevelUpPercentage = AreaManager.GetInstance.GYMArea.GetBonusLevelUpPercentage();
                        float levelUpRoll = Random.Range(0f, 1f);
                        if (levelUpRoll < bonusLevelUpPercentage)
                        {
                            isCritical = true;
                        }
                        if (isCritical)
                        {
                            myHeroData.LevelUp();
                        }
                        PopUpText popUpText = Singleton<GlobalUIManager>.GetInstance.myLevelUpPopUpManager.PopObject();
                        popUpText.LevelUpText(HeroTrf.position, myHeroData.Level, isCritical);
                    }
                    SetExpGage();
                });
            }
        }
        // 펫 보너스 exp값 더해주는 PART
        AreaManager.GetInstance.GetExpAnimation(trainingMalpoong.transform.position, EXPValue);
        
        // Same critical level-up roll as in the pet callback above, but for the main EXP.
        if (myHeroData.AddExpPoint(EXPValue))
        {
            bool isLevelUpCritical = false;
            // 펫 보너스 레벨업 확률을 더해주는 파트
            float bonusLevelUpPercentage_Training = AreaManager.GetInstance.GYMArea.GetBonusLevelUpPercentage();
            // 펫 보너스 레벨업 확률을 더해주는 파트
            float levelUpRoll = Random.Range(0f, 1f);
            if (levelUpRoll < bonusLevelUpPercentage_Training)
            {
                isLevelUpCritical = true;
            }
            if (isLevelUpCritical)
            {
                myHeroData.LevelUp();
            }
            PopUpText popUpText2 = Singleton<GlobalUIManager>.GetInstance.myLevelUpPopUpManager.PopObject();
            popUpText2.LevelUpText(HeroTrf.position, myHeroData.Level, isLevelUpCritical);
        }
        // The HP gauge is saved here too. Then the malpoong is cleared and the training percent is
        // reset to 0.
        SetHPGage();
        SetExpGage();
        Singleton<DataManager>.GetInstance.TrainingMalpoongText.MalpoongValueDown();
        trainingMalpoong.OffMalpoong();
        trainingGage.OnGage();
        myHeroData.nowTrainingPercent = 0f;
        SetTrainingGage();
        if (Singleton<GameManager>.GetInstance.nowRoomState == RoomState.BattleRoom)
        {
            Singleton<GlobalUIManager>.GetInstance.birdPanel.ExpTexts.PlusValue(EXPValue);
        }
    }

    public void AddHealingGagePoint()
    {
        // The malpoong shows only when AddHealingPercent reports true and the hero is still
        // Healing. The gauge is redrawn on every call.
        if (myHeroData.AddHealingPercent(0.2f) && myHeroData.myState == HeroRoomState.Healing)
        {
            healingMalpoong.OnMalpoong();
            OnMalpoongTimer(healingMalpoong);
            Singleton<DataManager>.GetInstance.HeartMalpoongText.MalpoongValueUp();
        }
        SetHealingGage();
    }

    public void SetHPGage()
    {
        hpGage.SetGage(myHeroData.nowHP, myHeroData.GetFullHp());
        myHeroData.SaveNowHp();
    }

    public void SetHealingGage()
    {
        healingGage.SetGage(myHeroData.nowHealingPercent, 1f);
        myHeroData.SaveNowHealingPercent();
    }

    public void GetHealingPoint()
    {
        // HP restored is the floor of resilience × (1 + fight-type buff). For example, 20 × 1.5 =
        // 30. A pet bonus of 0.1 later heals another 3, and unlike gold the pet share has no
        // minimum of 1.
        int hpValue = Mathf.FloorToInt(AreaManager.GetInstance.hospitalArea.GetResilience(myHeroData)
            * (1 + AreaManager.GetInstance.hospitalArea.ResilienceBuffData.myBuffListInformation.GetBuffValue(tmpData.myFightType))); // 모드버프 참조

        if (AreaManager.GetInstance.hospitalArea.isBurningOn)
        {
            hpValue = (int)(hpValue * AreaManager.GetInstance.hospitalArea.multipleValue);
        }

        // 펫이 힐을 돌려주는 파트
        if (AreaManager.GetInstance.hospitalArea.myPet.myObj.activeSelf)
        {
            if (AreaManager.GetInstance.hospitalArea.GetHPBonusByPet() > 0)
            {
                HealDot petDot = Singleton<PoolingManager>.GetInstance.healDotPoolManager.PopObject();
                petDot.MissileShoot(AreaManager.GetInstance.hospitalArea.myPet.myTrf, this, DotType.Heal, () =>
                {
                    HpPlus(Mathf.FloorToInt(hpValue * AreaManager.GetInstance.hospitalArea.GetHPBonusByPet()));
                });
            }
        }
        // 펫 파트 끝
        HpPlus(hpValue);


        healingMalpoong.OffMalpoong();
        Singleton<DataManager>.GetInstance.HeartMalpoongText.MalpoongValueDown();
        hpGage.OnGage();
        myHeroData.nowHealingPercent = 0f;
        SetHealingGage();
        if (Singleton<GameManager>.GetInstance.nowRoomState == RoomState.BattleRoom)
        {
            Singleton<GlobalUIManager>.GetInstance.birdPanel.HealignTexts.PlusValue(hpValue);
        }
    }

    public void HpPlus(int value)
    {
        // Must run before the HP is added, because it acts only while HP is still exactly 0.
        MakeHp0Work();
        myHeroData.HpValuePlus(value);
        AreaManager.GetInstance.GetHpAnimation(trainingMalpoong.transform.position, value);
        SetHPGage();
    }

    public void SetDeadIfDie()
    {
        if (myHeroData.isDead)
        {
            SetDeadOn();
        }
        else
        {
            AngelRing.gameObject.SetActive(false);
        }
    }

    public void SetDeadOn()
    {
        AngelRing.gameObject.SetActive(true);
    }

    public void SetDeadOff()
    {
        // Revives the hero and restarts its area action. In the hospital this starts the healing
        // loop that was skipped while dead. Training is left out, so the walk to the sandbag does
        // not start again.
        myHeroData.SetNotDead();
        AngelRing.gameObject.SetActive(false);
        if (myHeroData.myState != HeroRoomState.Training)
        {
            StartAreaAction();
        }
    }

    public void ShadowOn()
    {
        // The shadow is optional; without one these methods do nothing.
        if(myShadow != null)
        myShadow.SetActive(true);
    }

    public void ShadowOff()
    {
        if (myShadow != null)
        myShadow.SetActive(false);
    }

    public void MoveLock()
    {
        moveLock = true;
    }

    public void MoveUnLock()
    {
        moveLock = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (moveLock)
        {
            return;
        }
        if (malPoongTouch)
        {
            malPoongTouch = false;
        }
        // Picking up is ignored while the upgrade panel is open or the hero is already flying.
        if (myHeroData.myState != HeroRoomState.Flying && !Singleton<GlobalUIManager>.GetInstance.myUpgradePanel.isUpgradePanelOn)
        {
            Singleton<GlobalUIManager>.GetInstance.boss.HeroTalkOn(tmpData);
            SetFlyingState();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (moveLock)
        {
            return;
        }
        if (myHeroData.myState == HeroRoomState.Flying)
        {
            // Keeps the hero's own z and clamps x to the room bounds. The y bounds are offset by
            // the camera's y, so they follow the camera.
            Vector3 dragPosition = Camera.main.ScreenToWorldPoint(eventData.position) + pivotPosition;
            dragPosition.z = this.myTrf.position.z;

            if (dragPosition.x > AreaManager.GetInstance.maxRoomPosition.x)
            {
                dragPosition.x = AreaManager.GetInstance.maxRoomPosition.x;
            }
            else if (dragPosition.x < AreaManager.GetInstance.minRoomPosition.x)
            {
                dragPosition.x = AreaManager.GetInstance.minRoomPosition.x;
            }
            if (dragPosition.y > AreaManager.GetInstance.maxRoomPosition.y + Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position.y)
            {
                dragPosition.y = AreaManager.GetInstance.maxRoomPosition.y + Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position.y;
            }
            else if (dragPosition.y < AreaManager.GetInstance.minRoomPosition.y + Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position.y)
            {
                dragPosition.y = AreaManager.GetInstance.minRoomPosition.y + Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position.y;
            }
            this.myTrf.position = dragPosition;

            // With the shelter open, the drop target depends on height alone: 2.5 or less above
            // the camera's y means the shelter.
            if (AreaManager.GetInstance.myShelter.isOn)
            {
                if (inToShelterOn)
                {
                    if (this.myTrf.position.y - Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position.y > 2.5)
                    {
                        DoIntheShelterModeOff();
                    }
                }
                else
                {
                    if (this.myTrf.position.y - Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position.y <= 2.5)
                    {
                        DoIntheShelterModeOn();
                    }
                }
            }
            else
            {
                if (ChangeModeOn)
                {
                    if (eventData.pointerCurrentRaycast.gameObject == null)
                    {
                        DoChangeModeOff();
                    }
                    else if (eventData.pointerCurrentRaycast.gameObject != changeTargetRoomHero)
                    {
                        DoChangeModeOff();
                    }
                }
                else if (eventData.pointerCurrentRaycast.gameObject != null)
                {
                    // Layer 9 hits are treated as other heroes. A swap is offered only when that
                    // hero belongs to a different area.
                    if (eventData.pointerCurrentRaycast.gameObject.layer == 9)
                    {
                        changeTargetRoomHero = eventData.pointerCurrentRaycast.gameObject;
                        changeTargetRoomHeroInformation = changeTargetRoomHero.GetComponent<RoomHeroes>();
                        if (changeTargetRoomHeroInformation.targetArea != this.targetArea)
                        {
                            DoChangeModeOn();
                        }
                    }
                }
                // Without the shelter, sending the hero in requires the pointer to be over the
                // object tagged HeroDictionaryButton.
                if (inToShelterOn)
                {
                    if (eventData.pointerCurrentRaycast.gameObject == null)
                    {
                        DoIntheShelterModeOff();
                    }
                    else if (eventData.pointerCurrentRaycast.gameObject.tag != "HeroDictionaryButton")
                    {
                        DoIntheShelterModeOff();
                    }
                }
                else if (eventData.pointerCurrentRaycast.gameObject != null && eventData.pointerCurrentRaycast.gameObject.tag == "HeroDictionaryButton")
                {
                    DoIntheShelterModeOn();
                }
            }
        }
    }

    private void DoChangeModeOn()
    {
        ChangeModeOn = true;
        changeMalpoong.OnMalpoong();
    }

    private void DoChangeModeOff()
    {
        ChangeModeOn = false;
        changeMalpoong.OffMalpoong();
    }

    private void DoIntheShelterModeOn()
    {
        inToShelterOn = true;
        DoorOutMalpoong.OnMalpoong();
    }

    private void DoIntheShelterModeOff()
    {
        inToShelterOn = false;
        DoorOutMalpoong.OffMalpoong();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (moveLock)
        {
            return;
        }
        // Priority on release: shelter mode first, then a pending swap, then the dictionary
        // button, and finally a normal drop. One-room mode refuses the button and sends the hero
        // back.
        if (AreaManager.GetInstance.myShelter.isOn)
        {
            if (inToShelterOn)
            {
                InTheRoom();
            }
            else
            {
                GetComponent<Collider2D>().enabled = true;
                EraseTargetAreaInformation();
                ReturnToOriginPosition();
            }
        }
        else if (ChangeModeOn)
        {
            ChangePosition();
        }
        else if (inToShelterOn)
        {
            if (isOneRoomModeOn)
            {
                GetComponent<Collider2D>().enabled = true;
                EraseTargetAreaInformation();
                ReturnToOriginPosition();
                DoorOutMalpoong.OffMalpoong();
            }
            else
            {
                InTheRoom();
            }
        }
        else if (myHeroData.myState == HeroRoomState.Flying)
        {
            AreaFall();
        }
    }

    private void InTheRoom()
    {
        // The state becomes InDictionary before the cleanup, so eraseRoomFunctions does not stop
        // the healing coroutine. HealingLoop ends itself on its next tick.
        myHeroData.myState = HeroRoomState.InDictionary;
        myHeroData.SaveMyState();
        DoIntheShelterModeOff();
        EraseTargetAreaInformation();
        eraseRoomFunctions();
        if (AreaManager.GetInstance.myShelter.isOn)
        {
            AreaManager.GetInstance.myShelter.DoInsert(this);
        }
        else
        {
            AreaManager.GetInstance.myShelter.AddHeroToShelter(myHeroData.mySlotNumber);
            // Without the shelter open, the hero's slot is added to the shelter, and the sprite
            // shrinks for 0.3 s before going back to the pool.
            HeroAnimator.transform.DOScale(0f, 0.3f).OnComplete(delegate
            {
                PushObject();
            });
        }        
    }

    private void PushObject()
    {
        DoIntheShelterModeOff();
        myPoolManager.PushObject(this);
        // Restores the scale that InTheRoom shrank, so a reused object shows at full size.
        HeroAnimator.transform.localScale = Vector2.one;
        base.gameObject.SetActive(false);
    }

    private void ChangePosition()
    {
        DoChangeModeOff();
        // The other hero's waiting malpoong is collected before its activity is cleared.
        changeTargetRoomHeroInformation.GetMalpoong();
        Vector3 position = changeTargetRoomHeroInformation.myTrf.position;
        position.y = changeTargetRoomHeroInformation.targetArea.groundNeedYValue;
        changeTargetRoomHeroInformation.EraseTargetAreaInformation();
        changeTargetRoomHeroInformation.eraseRoomFunctions();
        changeTargetRoomHeroInformation.targetArea = targetArea;
        // This hero leaves its area before the other hero is re-added to it, so a full room still
        // has space for the swap.
        EraseTargetAreaInformation();
        eraseRoomFunctions();
        Vector3 returnPosition = lastPosition;
        // The other hero goes to this hero's pickup x on the ground of its new area. This hero
        // jumps to the other hero's spot, and AreaFall then picks the nearest area there.
        returnPosition.y = changeTargetRoomHeroInformation.targetArea.groundNeedYValue;
        changeTargetRoomHeroInformation.lastPosition = returnPosition;
        changeTargetRoomHeroInformation.ReturnToOriginPosition();
        myTrf.position = position;
        AreaFall();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Every press records the return position. A press that collects a malpoong leaves the
        // pivot unchanged and sets malPoongTouch.
        lastPosition = base.transform.position;
        if (malPoongTouch)
        {
            malPoongTouch = false;
        }
        if (!GetMalpoong())
        {
            pivotPosition = base.transform.position - eventData.pointerCurrentRaycast.worldPosition;
        }
    }

    public void OnMalpoongTimer(Malpoong malpoong)
    {
        if (!Singleton<GameManager>.GetInstance.TutorialManager.isTutorialModeOn)
        {
            isMalpoongTimerOn = true;
            // Invoke calls the method by name after 3 s. Only the most recent malpoong is kept as
            // the target.
            Invoke("GetByMalpoongTimer", malPoongTime);
            targetMalpoong = malpoong;
        }
    }

    public bool GetByMalpoongTimer()
    {
        // Collects only if no tap has cleared the flag in the meantime and the target malpoong is
        // still showing.
        if (isMalpoongTimerOn)
        {
            if (targetMalpoong.isMalpoongOn)
            {
                return GetMalpoong();
            }
            else
            {
                isMalpoongTimerOn = false;
                return false;
            }
        }
        else
        {
            isMalpoongTimerOn = false;
            return false;
        }
    }

    /// <summary>
    /// Collects at most one malpoong per call, checking mine, then training, then healing. Outside
    /// fever each collect rolls for a timed fever against the area's chance.
    /// </summary>
    public bool GetMalpoong()
    {
        isMalpoongTimerOn = false;
        if (mineMalpoong.isMalpoongOn)
        {
            malPoongTouch = true;
            GetMinePoint();
            if (!isFeverModeOn)
            {
                float feverRoll = Random.Range(0f, 1f);
                if (feverRoll <= AreaManager.GetInstance.mineArea.GetMineFerverPercentage(myHeroData))
                {
                    Singleton<GameManager>.GetInstance.achievementsPanel.minningFeverAchievementSlot.TrackingWithHeroData(myHeroData);
                    FeverModeOn();
                }
            }
            Singleton<GameManager>.GetInstance.achievementsPanel.MinningMalpoongInvoke(myHeroData);
            if (AreaManager.GetInstance.mineArea.isSoundOn)
            {
                Singleton<SoundManager>.GetInstance.malpoongSound.Play();
            }
            return true;
        }
        if (trainingMalpoong.isMalpoongOn)
        {
            malPoongTouch = true;
            GetTrainingPoint();
            if (!isFeverModeOn)
            {
                float feverRoll = Random.Range(0f, 1f);
                if (feverRoll <= AreaManager.GetInstance.GYMArea.GetFeverPercentage(tmpData.myFightType))
                {
                    Singleton<GameManager>.GetInstance.achievementsPanel.trainingFeverAchievementSlot.TrackingWithHeroData(myHeroData);
                    FeverModeOn();
                }
            }
            Singleton<GameManager>.GetInstance.achievementsPanel.TrainingMalpoongInvoke(myHeroData);
            if (AreaManager.GetInstance.GYMArea.isSoundOn)
            {
                Singleton<SoundManager>.GetInstance.malpoongSound.Play();
            }
            return true;
        }
        if (healingMalpoong.isMalpoongOn)
        {
            malPoongTouch = true;
            GetHealingPoint();
            if (!isFeverModeOn)
            {
                float feverRoll = Random.Range(0f, 1f);
                if (feverRoll <= AreaManager.GetInstance.hospitalArea.GetFeverPecentage(myHeroData))
                {
                    Singleton<GameManager>.GetInstance.achievementsPanel.hospitalFeverAchievementSlot.TrackingWithHeroData(myHeroData);
                    FeverModeOn();
                }
            }
            Singleton<GameManager>.GetInstance.achievementsPanel.HealMalpoongInvoke(myHeroData);
            if (AreaManager.GetInstance.hospitalArea.isSoundOn)
            {
                Singleton<SoundManager>.GetInstance.malpoongSound.Play();
            }
            return true;
        }
        return false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Swallows the click that follows a collecting press.
        if (malPoongTouch)
        {
            malPoongTouch = false;
            return;
        }
        pivotPosition = base.transform.position - eventData.pointerCurrentRaycast.worldPosition;
        // The unit information panel opens only when the hero is not flying, the upgrade panel is
        // closed and the hero is not in fever.
        if (myHeroData.myState != HeroRoomState.Flying && !Singleton<GlobalUIManager>.GetInstance.myUpgradePanel.isUpgradePanelOn)
        {
            if (!isFeverModeOn)
            {
                Singleton<GlobalUIManager>.GetInstance.UnitInformationOn(myHeroData.mySlotNumber);
            }
        }
    }


    // 스킬에러해결을 위해 층수 올려주는 함수
    public void SetLayerUI()
    {
        // The sprite and its shadow move together so the shadow keeps drawing with the carried
        // hero.
        myRen.sortingLayerName = "UI+2";
        myShadowRen.sortingLayerName = "UI+2";
    }

    public void SetLayerDefault()
    {
        // Back on the default layer when StartAreaAction or StartAreaActionInPlace places the hero
        // in an area.
        myRen.sortingLayerName = "Default";
        myShadowRen.sortingLayerName = "Default";
    }

}
