/*
 * Pools LevelText objects. PopObject reuses the first stored one or instantiates a child of this
 * transform when none are left. PushObject appends a returned object as is.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTextPoolManager : MonoBehaviour
{
    public LevelText poolObject;
    public List<LevelText> poolList;

    public LevelText PopObject()
    {
        LevelText tmpObj;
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
    public void PushObject(LevelText pushedObject)
    {
        poolList.Add(pushedObject);
    }
}
