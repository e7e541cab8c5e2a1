/*
 * Pools Missile objects. PopObject reuses the first stored one or instantiates a child of this
 * transform when none are left. PushObject appends a returned object as is.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissilePoolManager : MonoBehaviour
{
    public Missile poolObject;
    public List<Missile> poolList;

    public Missile PopObject()
    {
        Missile tmpObj;
        if (poolList.Count == 0)
        {
            tmpObj = Instantiate(poolObject, transform);
        }
        else
        {
            tmpObj = poolList[0];
            poolList.RemoveAt(0);
        }

        return tmpObj;
    }
    public void PushObject(Missile pushedObject)
    {
        poolList.Add(pushedObject);
    }
}
