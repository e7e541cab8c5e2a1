/*
 * First-in first-out pool of AnimationParticle2Pool objects. New copies are created under this
 * manager's transform, while pushed ones are reparented to myTrf, which can be a different
 * transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationParticle2PoolManager : MonoBehaviour {

    public Transform myTrf;
    public AnimationParticle2Pool poolObject;
    public List<AnimationParticle2Pool> poolList;

    public AnimationParticle2Pool PopObject() {
        AnimationParticle2Pool newObject;
        if (poolList.Count == 0) {

            newObject = Instantiate(poolObject, this.transform);
        } else {
            newObject = poolList[0];
            poolList.RemoveAt(0);
        }

        return newObject;


    }

    public void PushObject(AnimationParticle2Pool pushedObject) {
        // Reparenting detaches the effect from the target it was following since ActiveObject.
        pushedObject.myTrf.parent = myTrf;
        poolList.Add(pushedObject);

    }
}
