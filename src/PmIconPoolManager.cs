/*
 * Pool for PmIcon. PopObject takes the oldest queued icon or creates a new one under this object.
 * PushObject queues a returned icon as it is.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class PmIconPoolManager : MonoBehaviour
{
    public PmIcon poolObject;
    public List<PmIcon> poolList;
    public PmIcon PopObject()
    {
        PmIcon obj;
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
    public void PushObject(PmIcon pushedObject)
    {
        poolList.Add(pushedObject);
    }
}
