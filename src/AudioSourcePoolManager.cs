using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool for looping audio sources; empty pool clones the prefab under this object.
/// </summary>
public class AudioSourcePoolManager : MonoBehaviour
{
    public AudioSourcePool poolObject;
    public List<AudioSourcePool> poolList;

    public AudioSourcePool PopObject()
    {
        AudioSourcePool tmpObj;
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
    public void PushObject(AudioSourcePool pushedObject)
    {
        poolList.Add(pushedObject);
    }
}
