/*
 * Pools GameObjectPool objects. PopObject reuses the first stored one or instantiates a child of
 * this transform. PushObject reparents a returned object under myTrf before storing it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPoolManager : MonoBehaviour
{
    public Transform myTrf;

    public GameObjectPool poolObject;
    public List<GameObjectPool> poolList;

    public GameObjectPool PopObject()
    {
        GameObjectPool tmpObj;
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
    public void PushObject(GameObjectPool pushedObject)
    {
        // Reparenting brings back objects that users attached elsewhere, such as effects parented
        // to hero units.
        pushedObject.myTrf.parent = myTrf;
        poolList.Add(pushedObject);
    }
}
