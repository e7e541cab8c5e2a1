/*
 * Keeps a free list of PetBuyAnimation instances. PopObject reuses the oldest returned instance or
 * creates a new one under this object. PushObject reparents a returned instance under myTrf and
 * queues it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class PetBuyAnimationPoolManager : MonoBehaviour
{
    public Transform myTrf;
    public PetBuyAnimation poolObject;
    public List<PetBuyAnimation> poolList;
    public PetBuyAnimation PopObject()
    {
        PetBuyAnimation obj;
        if (poolList.Count == 0)
        {
            obj = Instantiate(poolObject, transform);
        }
        else
        {
            obj = poolList[0];
            poolList.RemoveAt(0);
        }
        return obj;
    }
    public void PushObject(PetBuyAnimation pushedObject)
    {
        pushedObject.myTrf.parent = myTrf;
        poolList.Add(pushedObject);
    }
}
