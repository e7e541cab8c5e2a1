/*
 * Pools ParticleObject effects. PopObject reuses the first stored effect or instantiates a child
 * of this transform. PushObject appends a returned effect; ParticleObject reparents and hides
 * itself before calling it.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class ParticlePoolManager : MonoBehaviour
{
    public ParticleObject poolObject;
    public List<ParticleObject> poolList;

    public ParticleObject PopObject()
    {
        ParticleObject tmpObj;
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
    public void PushObject(ParticleObject pushedObject)
    {
        poolList.Add(pushedObject);
    }
}
