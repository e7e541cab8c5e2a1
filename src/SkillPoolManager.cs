/*
 * Manages one skill type. It tracks the battle units that contribute to the skill, whose count the
 * skills use to index their cost tables and scale effects. It keeps the skill button's cost and
 * head icons in step with that list and pools reusable skill instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillPoolManager : MonoBehaviour
{
    public int mySkillNumber;

    public Sprite iconSprite;

    public AbsSkillPool poolObject;
    public List<AbsSkillPool> poolList;
    public List<BattleUnit> myBuList;

    public skillIcon mySkillBtn;

    public bool isOnce = true;

    /// <summary>
    /// Skills index their cost tables with this count minus one.
    /// </summary>
    public int GetBuCount()
    {
        return myBuList.Count;
    }

    public void AddBu(BattleUnit bu)
    {
        myBuList.Add(bu);
        // The cost refresh is skipped when no button is assigned.
        if (mySkillBtn != null)
        {
            mySkillBtn.SetCost();
        }
    }

    public void AddSkillicon(BattleUnit bu)
    {
        mySkillBtn.headIconPoolManager.AddHeadIcon(bu);
    }

    public void RemoveBu(BattleUnit bu)
    {
        myBuList.Remove(bu);

        // Removing a unit also drops its head icon and recomputes the cost, since cost depends on
        // the count.
        mySkillBtn.headIconPoolManager.RemoveHeadIcon(bu);
        mySkillBtn.SetCost();
    }

    public void ClearBu()
    {
        myBuList.Clear();
        mySkillBtn.headIconPoolManager.ClearHeadIcon();
    }

    /// <summary>
    /// Reuses the oldest pooled instance, or creates a new one from poolObject when the pool is
    /// empty.
    /// </summary>
    public AbsSkillPool PopObject()
    {
        AbsSkillPool tmpObj;

        if (poolList.Count == 0)
        {
            tmpObj = Instantiate(poolObject);
        }
        else
        {
            tmpObj = poolList[0];
            poolList.RemoveAt(0);
        }

        return tmpObj;
    }

    public void PushObject(AbsSkillPool pushedObject)
    {
        poolList.Add(pushedObject);
        // Returned instances are reparented under this manager.
        pushedObject.myTrf.SetParent(this.transform);
    }
}
