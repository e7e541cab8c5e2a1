/*
 * Pools PetSongDotPool objects. PopObject reuses the first stored object or instantiates one under
 * myTrf rather than this transform. PushObject appends a returned object.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetSongDotPoolManager : MonoBehaviour
{
    public Transform myTrf;
    public PetSongDotPool poolObject;
    public List<PetSongDotPool> poolList;

    public PetSongDotPool PopObject()
    {
        PetSongDotPool tmpObj;
        if (poolList.Count == 0)
        {
            tmpObj = Instantiate(poolObject, myTrf);
        }
        else
        {
            tmpObj = poolList[0];
            poolList.RemoveAt(0);
        }

        return tmpObj;
    }
    public void PushObject(PetSongDotPool pushedObject)
    {
        poolList.Add(pushedObject);
    }
}
