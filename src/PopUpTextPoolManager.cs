/*
 * Pools PopUpText objects. PopObject reuses the first stored one or instantiates a child of this
 * transform when none are left. PushObject appends a returned object as is.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopUpTextPoolManager : MonoBehaviour
{
    public PopUpText poolObject;
    public List<PopUpText> poolList;

    public PopUpText PopObject()
    {
        PopUpText tmpObj;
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
    public void PushObject(PopUpText pushedObject)
    {
        poolList.Add(pushedObject);
    }
}
