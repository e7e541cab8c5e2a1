/*
 * Pools GoldText objects. PopObject reuses the oldest pooled entry or, when the list is empty,
 * instantiates sample under myTrf. PushObject reparents the object under myTrf and appends it to
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldTextPoolManager : MonoBehaviour
{
    public GoldText sample;

    public Transform myTrf;

    public List<GoldText> poolList;
    public GoldText PopObject()
    {
        GoldText popObject;

        if (poolList.Count == 0)
        {

            popObject = Instantiate(sample, myTrf);
        }
        else
        {
            popObject = poolList[0];
            poolList.RemoveAt(0);
        }

        return popObject;
    }

    public void PushObject(GoldText pushedObject)
    {
        pushedObject.myTrf.parent = myTrf;
        poolList.Add(pushedObject);
    }
}
