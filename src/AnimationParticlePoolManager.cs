/*
 * First-in first-out pool of AnimationParticlePool objects. PopObject takes index 0 or
 * instantiates a copy under this transform when empty. PushObject reparents the object to myTrf
 * and appends it, so reuse goes oldest first.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationParticlePoolManager : MonoBehaviour {

    public Transform myTrf;
    public AnimationParticlePool poolObject;
    public List<AnimationParticlePool> poolList;

    public AnimationParticlePool PopObject() {
        AnimationParticlePool newObject;
        if (poolList.Count == 0) {
             
            newObject = Instantiate(poolObject, this.transform);
        } else {
            newObject = poolList[0];
            poolList.RemoveAt(0);
        }

        return newObject;


    }

    public void PushObject(AnimationParticlePool pushedObject) {
        pushedObject.myTrf.parent = myTrf;
        poolList.Add(pushedObject);

    }




}
