/*
 * A room that holds up to SlotLimitLenght heroes, stored as indices into DataManager.myHaveHeroes,
 * and shows its fill as "count/limit" text. Init captures the resting position, prepares upgrade
 * data, loads capacity and replays level-gated upgrade steps. A burning boost counts down in a
 * coroutine and writes its remaining time to timeSaver so Start can resume it after a reload.
 * While it runs, heroes can be put into or out of fever mode. Sound is muted while any mute reason
 * is pending.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Area : MonoBehaviour
{
    /// <summary>
    /// Level-gated upgrade steps; Init sorts them ascending by targetLevel so the upgrade loops can
    /// stop at the first step above the level.
    /// </summary>
    public List<RoomUpgradeInformation> roomUpgradeInformations;

    public int SlotLimitLenght = 3;

    public Transform myTrf;
    public float groundNeedYValue;
    [NonSerialized]
    public float multipleValue = 3.0f;
    public TextMeshPro SlotText;
    public Text SlotText2;

    public HeroRoomState inthisAreaHeroState;

    /// <summary>
    /// Each entry is an index into DataManager.myHaveHeroes; Init replaces the list, so anything
    /// serialized here is dropped.
    /// </summary>
    public List<int> HaveHeroes;
    public SpriteRenderer UpgradeButtonRen;
    public Collider2D UpgradeButtonCol;

    public AreaUpgradeData myUpgradeData;

    public RoomUpgradePanelMaker roomUpgradePanelMaker;

    public RoomPet myPet;

    public bool isSoundOn = true;
    /// <summary>
    /// One entry per pending DoMute call. Duplicates are kept, so muting twice with the same reason
    /// needs two DoUnmute calls.
    /// </summary>
    public List<string> muteReason;

    public void DoMute(string reason)
    {
        muteReason.Add(reason);
        isSoundOn = false;
    }
    public void DoUnmute(string reason)
    {
        // List.Remove drops a single occurrence, and sound comes back only once no reasons are
        // left.
        muteReason.Remove(reason);
        if (muteReason.Count == 0)
        {
            isSoundOn = true;
        }
    }


    /// <summary>
    /// Resting position captured in Init. ShakeThis snaps back to it so repeated shakes don't leave
    /// the room offset.
    /// </summary>
    private Vector3 originPosition;

    public void UpgradeUIButtonOn()
    {
        // The sprite fades over 0.1 s, but the collider changes at once, so clicks are accepted or
        // refused before the fade ends.
        UpgradeButtonRen.DOFade(1.0f, 0.1f).SetEase(Ease.Linear);
        UpgradeButtonCol.enabled = true;
    }

    public void UpgradeUIButtonOff()
    {
        UpgradeButtonRen.DOFade(0.0f, 0.1f).SetEase(Ease.Linear);
        UpgradeButtonCol.enabled = false;
    }

    public BoolSaver isBurningOnSaver;
    public FloatSaver timeSaver;

    private void Awake()
    {
        Init();
    }

    private void Start()
    {
        // A saved active flag resumes the boost with zero extra time. RoomBurningOn adds 0 to
        // timeSaver and the coroutine then picks up the stored remaining seconds.
        if (isBurningOnSaver.GetValue())
        {
            RoomBurningOn(0);
        }
    }

    public bool CheckFull()
    {
        // Full only on exact equality with the limit. AddHeroInArea never lets the count go past
        // the limit.
        if (HaveHeroes.Count == SlotLimitLenght)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void Init()
    {
        // Captured before anything can move the transform, so ShakeThis has a fixed anchor.
        originPosition = transform.position;

        // Runs before LoadCapacity because subclasses such as AreaFlight read capacity from this
        // upgrade data.
        myUpgradeData.SetManualValues();

        HaveHeroes = new List<int>(777);
        LoadCapacity();

        // Calls LoadCapacity again and then writes the slot text with the freshly loaded limit.
        LoadCapacityAndSetText();

        // Sorting must come before LoadRoomUpgradeState, whose early break assumes ascending
        // targetLevel.
        roomUpgradeInformations.Sort();
        LoadRoomUpgradeState();
    }

    /// <summary>
    /// Applies every upgrade step whose targetLevel is at or below the current level. For example,
    /// with targets 1, 3, 5 and level 4, the first two steps fire and the loop stops at 5.
    /// </summary>
    void LoadRoomUpgradeState()
    {
        int TotalLevel;
        if (roomUpgradePanelMaker.isUseUpgradeData)
        {
            TotalLevel = roomUpgradePanelMaker.GetLevel();
        }
        else
        {
            // The average level is truncated, so an average of 2.9 counts as level 2.
            TotalLevel = (int)myUpgradeData.GetAverageLevel();
        }

        for (int k = 0; k < roomUpgradeInformations.Count; k++)
        {
            if (roomUpgradeInformations[k].targetLevel > TotalLevel)
            {
                break;
            }
            else if (roomUpgradeInformations[k].targetLevel <= TotalLevel)
            {
                roomUpgradeInformations[k].changeEvent.Invoke();
                roomUpgradeInformations[k].ObjectOn();
            }
        }
    }

    public void ShakeThis()
    {
        // Snapping back and killing running tweens first stops a new shake from starting at an
        // already displaced spot.
        myTrf.position = originPosition;
        myTrf.DOKill();
        myTrf.DOShakePosition(0.5f, 0.2f, 60, 90, false, true);
    }

    /// <summary>
    /// Same ascending walk as LoadRoomUpgradeState, but it fires only steps whose isOn is false and
    /// uses their Dir event and object variants.
    /// </summary>
    public void AddRoomUpgradeState(int TotalLevel)
    {
        for (int k = 0; k < roomUpgradeInformations.Count; k++)
        {
            if (roomUpgradeInformations[k].targetLevel > TotalLevel)
            {
                break;
            }
            else if (!roomUpgradeInformations[k].isOn)
            {
                roomUpgradeInformations[k].changeEventDir.Invoke();
                roomUpgradeInformations[k].ObjectOnDir();
            }
        }
    }

    /// <summary>
    /// Returns the hero's index in HaveHeroes, or -1 when the area is full. The same hero number is
    /// not checked for and can be added twice.
    /// </summary>
    public int AddHeroInArea(int heroSlotNumber)
    {
        if (SlotLimitLenght > HaveHeroes.Count)
        {
            HaveHeroes.Add(heroSlotNumber);
            SetSlotText();
            return HaveHeroes.Count - 1;
        }
        return -1;
    }

    public virtual void RemoveHeroInArea(int heroSlotNumber)
    {
        for (int i = 0; i < HaveHeroes.Count; i++)
        {
            if (heroSlotNumber == HaveHeroes[i])
            {
                HaveHeroes.RemoveAt(i);
                SetSlotText();
            }
        }
    }

    public void LoadCapacityAndSetText()
    {
        LoadCapacity();
        SetSlotText();
    }

    public void SetSlotText()
    {
        // Both text components get the same value, for example "2/3".
        this.SlotText.text = this.HaveHeroes.Count.ToString() + "/" + SlotLimitLenght.ToString();
        this.SlotText2.text = this.HaveHeroes.Count.ToString() + "/" + SlotLimitLenght.ToString();
    }

    /// <summary>
    /// Base rooms keep their serialized SlotLimitLenght. Overrides set the limit from their own
    /// data.
    /// </summary>
    public virtual void LoadCapacity()
    {
    }

    public float GetYDistance(float YValue)
    {
        return Mathf.Abs(myTrf.position.y - YValue);
    }

    /// <summary>
    /// Calls GetMalpoong on each hero's room hero in order and stops at the first one that returns
    /// true.
    /// </summary>
    public void GetMalpoong()
    {
        for (int i = 0; i < HaveHeroes.Count; i++)
        {
            if (Singleton<DataManager>.GetInstance.myHaveHeroes[HaveHeroes[i]].myRoomHero.GetMalpoong())
            {
                break;
            }
        }
    }

    public virtual float GetMoveSpeed(int heroLevel = 1)
    {
        return 0;
    }

    public void AllHeroFeverOn()
    {
        // Each hero is put into fever mode with false as its argument, and then MakeHp0Work is
        // called on it.
        int Count = HaveHeroes.Count;
        for (int i = 0; i < Count; i++)
        {
            Singleton<DataManager>.GetInstance.myHaveHeroes[HaveHeroes[i]].myRoomHero.FeverModeOn(false);
            Singleton<DataManager>.GetInstance.myHaveHeroes[HaveHeroes[i]].myRoomHero.MakeHp0Work();
        }
    }

    public void AllHeroFeverOff()
    {
        int Count = HaveHeroes.Count;
        for (int i = 0; i < Count; i++)
        {
            Singleton<DataManager>.GetInstance.myHaveHeroes[HaveHeroes[i]].myRoomHero.FeverModeOff();
        }
    }

    /// <summary>
    /// Remaining boost seconds, counted down by RoomBurningCor and extended by RoomBurningOn while
    /// the boost runs.
    /// </summary>
    float timer = 0f;
    public bool isBurningOn = false;
    public BurningTimer burningTimer;

    /// <summary>
    /// Adds time to both the saved total and, if the boost is running, the live timer. For example,
    /// with 10 s left, adding 30 gives a live timer of 40. If the boost is not running, the
    /// coroutine starts and reads the saved total.
    /// </summary>
    public void RoomBurningOn(float time)
    {
        timeSaver.PlusValue(time);
        isBurningOnSaver.SetValue(true);

        if (isBurningOn)
        {
            timer += time;
        }
        else
        {
            isBurningOn = true;
            roomBurningC = StartCoroutine(RoomBurningCor());
        }
    }

    public void RoomBurningOff()
    {
        // The saved flag is cleared even when nothing is running, so a reload won't resume the
        // boost.
        isBurningOnSaver.SetValue(false);
        if (isBurningOn)
        {
            burningTimer.DoOff();
            isBurningOn = false;
            StopCoroutine(roomBurningC);
            AllHeroFeverOff();
        }
    }

    /// <summary>
    /// Handle used by RoomBurningOff to stop the countdown.
    /// </summary>
    Coroutine roomBurningC;
    IEnumerator RoomBurningCor()
    {
        burningTimer.DoOn();
        // The live timer starts from the saved value, which RoomBurningOn has already increased.
        timer = timeSaver.GetValue();
        float lateTime = timer;
        while (true)
        {
            timer -= Time.deltaTime;

            // At zero the boost turns itself off and this coroutine ends, even when the first frame
            // ends it before StartCoroutine has handed back its handle.
            if (timer <= 0)
            {
                timer = 0;
                RoomBurningOff();
                yield break;
            }
            else if ((lateTime - timer) >= 1.0f)
            {
                timeSaver.SetValue(timer);
            }


            burningTimer.myText.text = RealTimeChecker.GetTimerStringSeconds(timer);
            yield return null;
        }
    }

    public List<string> commanderTalks;
}
