/*
 * Tracks the BattleUnits inside this unit's trigger range and hands targets to its owner. On
 * enter, units not already listed and not dying are added, and a walking owner is told about each
 * through DetectEenemy. On exit, an attacking owner whose target is leaving runs CheckEnemy while
 * that unit is still listed, and then it is removed. SearchAnotherEnemy passes the first listed
 * unit, and both triggers are ignored while the owner is dying.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HeroRange : MonoBehaviour
{
    public Collider2D myCol;
    public BattleUnit myBattleUnit;
    public List<BattleUnit> battileUnitList;

    void Awake()
    {
        // Preallocated for 77 entries so adds do not grow the list during play.
        battileUnitList = new List<BattleUnit>(77);
    }

    public void AddUnit(BattleUnit willAddUnit)
    {
        battileUnitList.Add(willAddUnit);

        if (myBattleUnit.myBattleState == HeroBattleState.Walking)
        {
            myBattleUnit.DetectEenemy(willAddUnit);
        }
    }

    public void RemoveUnit(BattleUnit willRemoveUnit)
    {
        if (myBattleUnit.myBattleState == HeroBattleState.Attacking)
        {
            if (myBattleUnit.AttackTarget == willRemoveUnit)
            {
                myBattleUnit.CheckEnemy();
            }
        }

        battileUnitList.Remove(willRemoveUnit);
    }

    public bool SearchAnotherEnemy()
    {
        if(battileUnitList.Count > 0)
        {
            myBattleUnit.DetectEenemy(battileUnitList[0]);
            return true;
        }

        return false;
    }

    public void ClearRangeList()
    {
        battileUnitList.Clear();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (myBattleUnit.myBattleState != HeroBattleState.Deading)
        {
            BattleUnit tmpUnit = other.GetComponent<BattleUnit>();
            // The Contains check keeps a unit from being listed twice if it enters again.
            if (!battileUnitList.Contains(tmpUnit))
            {
                if (tmpUnit.myBattleState != HeroBattleState.Deading)
                {
                    AddUnit(tmpUnit);
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (myBattleUnit.myBattleState != HeroBattleState.Deading)
        {
            RemoveUnit(other.GetComponent<BattleUnit>());
        }
    }


}
