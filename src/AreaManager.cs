/*
 * A scene singleton that ties together every area and the room heroes. Awake publishes the
 * instance. Init loads save data and then takes one pooled RoomHeroes per owned hero. On the first
 * run, LoadData fills every hero's HP and saves instead of loading. Other methods pass mute,
 * capacity refresh and fever calls to the areas, choose an area by y position or free slot, and
 * show floating money, exp and HP text from pools.
 */
using UnityEngine;
using System;

public class AreaManager : MonoBehaviour
{
    public BaseRoomState myBaseRoomState;

    public RoomHeroPoolManager[] myRoomHeroes;

    public Area[] myAreas;

    /// <summary>
    /// Assigned in Awake, so it is null for anything that reads it before then.
    /// </summary>
    public static AreaManager GetInstance;

    public BoolSaver checkFirstSave;

    public Vector2 maxRoomPosition;
    public Vector2 minRoomPosition;

    public Shelter myShelter;
    public AreaFlight flightArea;
    public AreaMine mineArea;
    public AreaHospital hospitalArea;
    public AreaGYM GYMArea;

    public GoldTextPoolManager myGT;
    public GoldTextPoolManager myExpText;
    public GoldTextPoolManager myHPUpText;

    public GameObject BaseRoom;

    public void muteAll(string reason)
    {
        for (int i = 0; i < myAreas.Length; i++)
        {
            myAreas[i].DoMute(reason);
        }
    }

    public void unmuteAll(string reason)
    {
        for (int i = 0; i < myAreas.Length; i++)
        {
            myAreas[i].DoUnmute(reason);
        }
    }

    void Awake()
    {
        GetInstance = this;
    }

    void LoadData()
    {
        Singleton<GameManager>.GetInstance.achievementsPanel.
           InitActiveSlots();
        // checkFirstSave is false only before the first run completes; that run marks it, fills HP
        // and saves, and later runs load the saved hero data.
        if (checkFirstSave.GetValue())
        {
            Singleton<DataManager>.GetInstance.LoadAllHeroData();
        }
        else
        {
            checkFirstSave.SetValue(true);
            for (int i = 0; i < Singleton<DataManager>.GetInstance.myHaveHeroes.Count; i++)
            {
                Singleton<DataManager>.GetInstance.myHaveHeroes[i].SetHpFull();
            }
            Singleton<DataManager>.GetInstance.SaveAllHeroData();
        }
        // Level tracking runs for every hero after either branch.
        for (int i = 0; i < Singleton<DataManager>.GetInstance.myHaveHeroes.Count; i++)
        {
            Singleton<DataManager>.GetInstance.myHaveHeroes[i].TrackingLevel();
        }
        Singleton<DataManager>.GetInstance.LoadDicitionaryPanel();
    }

    public void Init()
    {
        LoadData();

        for (int i = 0; i < Singleton<DataManager>.GetInstance.myHaveHeroes.Count; i++)
        {
            // The pool is picked by the hero's myUniqueHeroNumber, so myRoomHeroes needs an entry
            // for each hero type. Init(i) gets the hero's index in myHaveHeroes.
            RoomHeroes targetObj = myRoomHeroes[Singleton<DataManager>.GetInstance.myHaveHeroes[i].myUniqueHeroNumber].PopObject();
            targetObj.Init(i);
            targetObj.SetHPGage();
        }
    }
    public void PushAll()
    {
        for (int i = 0; i < Singleton<DataManager>.GetInstance.myHaveHeroes.Count; i++)
        {
            // Heroes in the InDictionary state are skipped; all others are set flying and pushed
            // back.
            if (Singleton<DataManager>.GetInstance.myHaveHeroes[i].myState != HeroRoomState.InDictionary)
            {
                Singleton<DataManager>.GetInstance.myHaveHeroes[i].myRoomHero.SetFlyingState();
                Singleton<DataManager>.GetInstance.myHaveHeroes[i].myRoomHero.PushThis();
            }
        }
    }

    //Y값 넣어주면 목표할 지역의 Area class 반환됨
    public Area GetTargetArea(float compareY)
    {
        Area temp = myAreas[0];

        // Returns the first area, in array order, whose groundNeedYValue is at or below compareY,
        // so the array order decides the result. With thresholds 10, 5 and 0 and a y of 6, it
        // returns the second area. Returns null below all thresholds.
        for (int i = 0; i < myAreas.Length; i++)
        {
            if (compareY >= myAreas[i].groundNeedYValue)
            {
                return myAreas[i];
            }
        }
        return null;
    }

    public Area GetNearestArea(float compareY)
    {
        Area nearestArea = myAreas[0];
        float distance = nearestArea.GetYDistance(compareY);

        // Because of >=, a tie moves the choice to the later area.
        for (int i = 1; i < myAreas.Length; i++)
        {
            if (distance >= myAreas[i].GetYDistance(compareY))
            {
                nearestArea = myAreas[i];
                distance = nearestArea.GetYDistance(compareY);
            }
        }
        return nearestArea;
    }

    public void GetMoneyAnimation(Vector3 addPosition, int MoneyAmount)
    {
        GoldText myGoldText = myGT.PopObject();
        myGoldText.myTrf.position = addPosition;
        myGoldText.TextUpAnimation(MoneyAmount);
        // Only money changes a stored value text; the exp and HP versions only show text.
        Singleton<DataManager>.GetInstance.Money.PlusValueTextChange(MoneyAmount);
    }

    public void GetExpAnimation(Vector3 addPosition, int expAmount)
    {
        GoldText myGoldText = myExpText.PopObject();
        myGoldText.myTrf.position = addPosition;
        myGoldText.TextUpAnimation(expAmount);
    }

    public void GetHpAnimation(Vector3 addPosition, int hpAmount)
    {
        GoldText myGoldText = myHPUpText.PopObject();
        myGoldText.myTrf.position = addPosition;
        myGoldText.TextUpAnimation(hpAmount);
    }


    public void BaseRoomOn()
    {
        BaseRoom.SetActive(true);
    }
    public void BaseRoomOff()
    {
        BaseRoom.SetActive(false);
    }
    public void SetCharacterMoveMode()
    {
        myBaseRoomState = BaseRoomState.characterMoveMode;
    }
    public void SetUpgradeMode()
    {
        myBaseRoomState = BaseRoomState.upgradeMode;
    }
    public void RenewalRoomCapacityView()
    {
        for (int i = 0; i < myAreas.Length; i++)
        {
            myAreas[i].LoadCapacityAndSetText();
        }
    }

    public Area GetTopArea()
    {
        // Returns the first area in array order with a free slot, or null if every area is full.
        for (int i = 0; i < myAreas.Length; i++)
        {
            if (myAreas[i].HaveHeroes.Count < myAreas[i].SlotLimitLenght)
            {
                return myAreas[i];
            }
        }
        return null;
    }

    public void AllHeroFerverOn()
    {
        // Starts at index 1, so myAreas[0] is never switched; the same is true for the off call
        // below.
        for (int i = 1; i < myAreas.Length; i++)
        {
            myAreas[i].AllHeroFeverOn();
        }
    }
    public void AllHeroFerverOff()
    {
        for (int i = 1; i < myAreas.Length; i++)
        {
            myAreas[i].AllHeroFeverOff();
        }
    }
}
