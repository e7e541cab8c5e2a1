/*
 * Pools DamageFont objects. PopObject reuses the first stored instance, or instantiates a child of
 * this transform when the list is empty. PushObject appends a returned instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageFontPoolManager : MonoBehaviour
{
    public DamageFont poolObject;
    public List<DamageFont> poolList;

    public DamageFont PopObject()
    {
        DamageFont tmpObj;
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
    public void PushObject(DamageFont pushedObject)
    {
        poolList.Add(pushedObject);
    }
}
