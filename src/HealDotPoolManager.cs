/*
 * A pool of HealDot objects. PopObject takes the oldest pushed dot from the front of the list, or
 * instantiates a new one under myTrf when the list is empty, and PushObject appends.
 */
using UnityEngine;
using System.Collections.Generic;

public class HealDotPoolManager : MonoBehaviour
{
    public Transform myTrf;
    public HealDot poolObject;
    public List<HealDot> poolList;

    public HealDot PopObject()
    {
        HealDot tmp;

        if (poolList.Count == 0)
        {
            tmp = Instantiate(poolObject, myTrf);
        }
        else
        {
            tmp = poolList[0];
            poolList.RemoveAt(0);
        }

        return tmp;
    }

    public void PushObject(HealDot pushedObject)
    {
        poolList.Add(pushedObject);
    }
}
