/*
 * Pool for TempWall: PopObject takes the first stored wall, or instantiates poolObject under this
 * object when the list is empty. PushObject reparents a returned wall and stores it.
 */
using System.Collections.Generic;
using Stores.Reviews;
using UnityEngine;

public class TempWallPoolManager : MonoBehaviour
{
    public Transform myTrf;
    public TempWall poolObject;
    public List<TempWall> poolList;

    public TempWall PopObject()
    {
        TempWall tempWall;
        if (poolList.Count == 0)
        {
            tempWall = Instantiate(poolObject);
            tempWall.transform.SetParent(transform);
        }
        else
        {
            tempWall = poolList[0];
            poolList.RemoveAt(0);
        }
        
        return tempWall;
    }

    public void PushObject(TempWall pushedObject)
    {
        // Moves a wall that was placed elsewhere back under the pool's transform before storing
        // it.
        pushedObject.myTrf.parent = myTrf;
        poolList.Add(pushedObject);
    }
}
