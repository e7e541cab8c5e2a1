/*
 * Reuses BigLightningParticlePool objects. PopObject hands back the oldest pushed object by taking
 * it off the front of the list, or clones poolObject under this transform when the list is empty.
 * PushObject parents the returned object's myTrf under this manager's myTrf and appends it.
 * Neither call changes the object's active state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// FIFO pool of lightning strikes; new copies are created under the manager's transform.
/// </summary>
public class BigLightningParticlePoolManager : MonoBehaviour
{
    public Transform myTrf;
    public BigLightningParticlePool poolObject;
    public List<BigLightningParticlePool> poolList;

    public BigLightningParticlePool PopObject()
    {
        BigLightningParticlePool newObject;
        if (poolList.Count == 0)
        {
            newObject = Instantiate(poolObject, this.transform);
        }
        else
        {
            newObject = poolList[0];
            poolList.RemoveAt(0);
        }

        return newObject;
    }

    public void PushObject(BigLightningParticlePool pushedObject)
    {
        pushedObject.myTrf.parent = myTrf;
        poolList.Add(pushedObject);
    }
}
