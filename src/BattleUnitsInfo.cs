/*
 * Tracks one side's live battle units and the units recorded as dead, and answers spatial and
 * aggregate queries over the live list. Callers add and remove units as they spawn and die, then
 * use the list to find a target, pick units in an area or at the front and back by x position,
 * apply damage, stun, buffs and idle poses to the whole side, and measure the side's remaining
 * health as a share of a baseline. FullHpSetting must run before GetNowByFullHp gives a meaningful
 * ratio. GetNearestUnit writes to each candidate's tmpDistance, and both GetNearUnits overloads
 * hand back the same shared nearList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BattleUnitsInfo
{
    /// <summary>
    /// Live units; every query and group action below reads only this list.
    /// </summary>
    public List<BattleUnit> BattleUnitList;
    /// <summary>
    /// Reused result buffer for GetNearUnits; it is cleared on each call, so a list returned
    /// earlier changes when either overload is called again.
    /// </summary>
    public List<BattleUnit> nearList;
    public List<BattleUnit> DeadUnitList;

    /// <summary>
    /// Baseline total HP used as the divisor in GetNowByFullHp.
    /// </summary>
    [HideInInspector] 
    public float FullHP = 1;
    public void AddBattleUnit(BattleUnit willAddUnit)
    {
        BattleUnitList.Add(willAddUnit);
    }

    public void RemoveDestroyableUnit(BattleUnit willRemoveUnit)
    {
        BattleUnitList.Remove(willRemoveUnit);
    }

    /// <summary>
    /// Returns each live unit to the pool before emptying the lists; nearList is left as it is.
    /// </summary>
    public void ClearUnitInfos()
    {
        for (int i = 0; i < BattleUnitList.Count; i++)
        {
            BattleUnitList[i].PushToPoolManager();
        }

        BattleUnitList.Clear();
        ClearDeadUnitList();
    }

    /// <summary>
    /// Picks the unit whose local position is closest to Position, caching each new best distance
    /// in that unit's tmpDistance for later comparisons; returns null when the list is empty, and
    /// on ties the earlier unit wins.
    /// </summary>
    public BattleUnit GetNearestUnit(Vector2 Position)
    {
        BattleUnit nearestUnit = null;
        for (int i = 0; i < BattleUnitList.Count; i++)
        {
            var Distance = Vector2.Distance(Position, BattleUnitList[i].myTrf.localPosition);
            if (nearestUnit == null)
            {
                nearestUnit = BattleUnitList[i];
                nearestUnit.tmpDistance = Distance;
            }
            else
            {
                if (nearestUnit.tmpDistance > Distance)
                {
                    nearestUnit = BattleUnitList[i];
                    nearestUnit.tmpDistance = Distance;
                }
            }
        }

        return nearestUnit;
    }

    /// <summary>
    /// A unit qualifies when its edge is in range (center distance minus hittableRadius), but
    /// qualifying units are ranked by center distance; for example, a unit 5 away with radius 2 has
    /// edge distance 3 and qualifies for distance 4.
    /// </summary>
    public BattleUnit GetNearestUnit(Vector2 Position, float distance)
    {
        BattleUnit nearestUnit = null;
        for (int i = 0; i < BattleUnitList.Count; i++)
        {
            var edgeDistance = Vector2.Distance(Position, BattleUnitList[i].myTrf.localPosition) - BattleUnitList[i].hittableRadius;

            if (edgeDistance <= distance)
            {
                var centerDistance = Vector2.Distance(Position, BattleUnitList[i].myTrf.localPosition);
                if (nearestUnit == null)
                {
                    nearestUnit = BattleUnitList[i];
                    nearestUnit.tmpDistance = centerDistance;
                }
                else
                {
                    if (nearestUnit.tmpDistance > centerDistance)
                    {
                        nearestUnit = BattleUnitList[i];
                        nearestUnit.tmpDistance = centerDistance;
                    }
                }
            }
        }
        
        return nearestUnit;
    }

    public void PlayWinAnimation()
    {
        for (int i = 0; i < BattleUnitList.Count; i++)
        {
            BattleUnitList[i].SetIdle(true);
        }
    }
    
    public bool CheckUnitZero()
    {
        if (BattleUnitList.Count == 0) return true;
        return false;
    }

    public void StartBuff()
    {
        for (var i = 0; i < BattleUnitList.Count; i++)
        {
            BattleUnitList[i].InitSpecialAbility();
        }
        
    }

    public void AttackSpeedSetting()
    {
        for (int i = 0; i < BattleUnitList.Count; i++)
        {
            BattleUnitList[i].SetAttackSpeed();
        }
    }

    /// <summary>
    /// With isHero true the front is the unit with the largest world x, otherwise the smallest;
    /// ties keep the earlier unit.
    /// </summary>
    public BattleUnit GetFront(bool isHero = true)
    {
        if (BattleUnitList.Count == 0) return null;
        int frontIndex = 0;
        for (int i = 1; i < BattleUnitList.Count; i++)
        {
            if (isHero)
            {
                if (BattleUnitList[i].myTrf.position.x > BattleUnitList[frontIndex].myTrf.position.x) frontIndex = i;
            }
            else
            {
                if (BattleUnitList[i].myTrf.position.x < BattleUnitList[frontIndex].myTrf.position.x) frontIndex = i;
            }
        }

        return BattleUnitList[frontIndex];
    }

    /// <summary>
    /// Always the smallest world x, whatever side the list belongs to.
    /// </summary>
    public BattleUnit GetBack()
    {
        if (BattleUnitList.Count == 0) return null;
        int backIndex = 0;
        for (int i = 1; i < BattleUnitList.Count; i++)
        {
            if (BattleUnitList[i].myTrf.position.x < BattleUnitList[backIndex].myTrf.position.x) backIndex = i;
        }

        return BattleUnitList[backIndex];
    }

    /// <summary>
    /// Sums current HP as the baseline; if that sum is 0, the unit count is used instead, so a side
    /// of 3 units at 0 HP gets FullHP 3.
    /// </summary>
    public void FullHpSetting()
    {
        float BaseHP = 0;
        for (int i = 0; i < BattleUnitList.Count; i++)
        {
            BaseHP += BattleUnitList[i].myHeroData.nowHP;
        }
        
        if (BaseHP == 0) FullHP = BattleUnitList.Count;
        else
            FullHP = BaseHP;
    }

    /// <summary>
    /// Ratio of current total HP to FullHP; for example, 150 now over a FullHP of 300 gives 0.5,
    /// and an empty list returns 0 without dividing.
    /// </summary>
    public float GetNowByFullHp()
    {
        if (BattleUnitList.Count == 0)
        {
            return 0;
        }

        float totalNowHP = 0;
        for (int i = 0; i < BattleUnitList.Count; i++)
        {
            totalNowHP += BattleUnitList[i].myHeroData.nowHP;
        }
        
        return totalNowHP / FullHP;
    }

    /// <summary>
    /// Compares world positions in 2D and skips centerUnit itself; the returned list is the shared
    /// nearList.
    /// </summary>
    public List<BattleUnit> GetNearUnits(BattleUnit centerUnit, float distance)
    {
        nearList.Clear();
        for (int i = 0; i < BattleUnitList.Count; i++)
        {
            if (Vector2.Distance(BattleUnitList[i].myTrf.position, centerUnit.myTrf.position) <= distance &&
                BattleUnitList[i] != centerUnit)
            {
                nearList.Add(BattleUnitList[i]);
            }
        }
        return nearList;
    }

    /// <summary>
    /// Unlike the unit overload, this includes every unit within distance of v3, with the z
    /// component dropped by the Vector2 conversion.
    /// </summary>
    public List<BattleUnit> GetNearUnits(Vector3 v3, float distance)
    {
        nearList.Clear();
        for (int i = 0; i < BattleUnitList.Count; i++)
        {
            if (Vector2.Distance(BattleUnitList[i].myTrf.position, v3) <= distance)
            {
                nearList.Add(BattleUnitList[i]);
            }
        }
        return nearList;
    }

    public void AllGetDamage(float DamageValue)
    {
        for (int i = 0; i < BattleUnitList.Count; i++)
        {
            this.BattleUnitList[i].GetDamage(DamageValue);
        }
    }
    
    public void AllGetDamage(BattleUnit attackerUnit, float SpecialDamage = -1, float divide = 1,float mul2 = 1 )
    {
        for (int i = 0; i < BattleUnitList.Count; i++)
        {
            this.BattleUnitList[i].GetDamage(attackerUnit, SpecialDamage, divide, mul2);
        }
    }

    public void AllStun(float StunTime)
    {
        for (int i = 0; i < BattleUnitList.Count; i++)
        {
            this.BattleUnitList[i].StunOn(StunTime);
        }
    }

    public void AddDeadUnitList(BattleUnit BU)
    {
        this.DeadUnitList.Add(BU);
    }
    
    public void RemoveDeadUnitList(BattleUnit BU)
    {
        this.DeadUnitList.Remove(BU);
    }

    public void ClearDeadUnitList()
    {
        this.DeadUnitList.Clear();
    }

    /// <summary>
    /// True as soon as any live unit carries hero number N.
    /// </summary>
    public bool CheckHeroContainsNum(int N)
    {
        int Count = this.BattleUnitList.Count;
        for (int i = 0; i < Count; i++)
        {
            if (BattleUnitList[i].myHeroData.myUniqueHeroNumber == N)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds up each live unit's value for key, giving 0 for an empty list.
    /// </summary>
    public float CheckSpecialRuneValue(string key)
    {
        float SpecialRuneValue = 0;

        for (int i = 0; i < BattleUnitList.Count; i++)
        {
            SpecialRuneValue += BattleUnitList[i].myHeroData.CheckSpecialRuneValue(key);
        }

        return SpecialRuneValue;
    }

    /// <summary>
    /// Midpoint of the front unit (largest x, hero rule) and back unit; needs a non-empty list,
    /// since GetFront and GetBack return null otherwise.
    /// </summary>
    public Vector3 GetCenterPosition()
    {
        return Vector3.Lerp(GetFront().myTrf.position, GetBack().myTrf.position, 0.5f);
    }

    public void AllSetDie()
    {
        int Count = this.BattleUnitList.Count;

        // Iterates a snapshot so the loop covers every unit present at the start even if
        // BattleUnitList changes while SetDead runs.
        List<BattleUnit> listCopy = new List<BattleUnit>();
        for (int i = 0; i < Count; i++)
        {
            listCopy.Add(BattleUnitList[i]);
        }
        for (int i = 0; i < Count; i++)
        {
            listCopy[i].SetDead(null);
        }
    }
    /// <summary>
    /// True when no live unit is flagged as a boss, including when the list is empty.
    /// </summary>
    public bool CheckNoBoss()
    {
        int count = BattleUnitList.Count;
        for (int i = 0; i < count; i++)
        {
            if (BattleUnitList[i].tmpData.isBoss)
            {
                return false;
            }
        }

        return true;
    }
}
