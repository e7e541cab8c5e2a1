/*
 * First-in first-out pool of AbsParticlePool objects. PopObject reuses the oldest returned object
 * or clones poolObject when the list is empty, and PushObject appends and reparents under this
 * manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbsParticlePoolManager:MonoBehaviour {

    public AbsParticlePool poolObject;
    public List<AbsParticlePool> poolList;

    public AbsParticlePool PopObject() {
        AbsParticlePool newObject;
        if (poolList.Count == 0) {
            // The new copy is made with no parent, so it sits at the scene root until it is pushed
            // back.
            newObject = Instantiate(poolObject);
        }
        else {
            newObject = poolList[0];
            poolList.RemoveAt(0);
        }

        return newObject;
    }

    public void PushObject(AbsParticlePool pushedObject) {
        poolList.Add(pushedObject);
        pushedObject.myTrf.SetParent ( transform);
    }
}
