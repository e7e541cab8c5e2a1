/*
 * Pools RoomHeroes objects. PopObject reuses the first stored one or instantiates a child of this
 * transform when the list is empty. PushObject appends a returned object without reparenting.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomHeroPoolManager : MonoBehaviour
{
    public RoomHeroes poolObject;
    public List<RoomHeroes> poolList;

    public RoomHeroes PopObject()
    {
        RoomHeroes tmpObj;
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
    public void PushObject(RoomHeroes pushedObject)
    {
        poolList.Add(pushedObject);
    }
}
