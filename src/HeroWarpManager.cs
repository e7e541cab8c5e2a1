/*
 * Pools HeroWarp effects. PopObject reuses the first stored effect, or instantiates the prefab's
 * GameObject, takes its HeroWarp and parents it to this transform. PushObject reparents returned
 * effects under myTrf and stores them.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroWarpManager : MonoBehaviour
{
    public Transform myTrf;
    public HeroWarp poolObject;
    public List<HeroWarp> poolList;

    public HeroWarp PopObject()
    {
        HeroWarp tmpObj;

        if (poolList.Count == 0)
        {
            GameObject tmp = Instantiate(poolObject.gameObject);
            tmpObj = tmp.GetComponent<HeroWarp>();
            tmpObj.transform.SetParent(transform);
        }
        else
        {
            tmpObj = poolList[0];
            poolList.RemoveAt(0);
        }

        return tmpObj;
    }
    public void PushObject(HeroWarp pushedObject)
    {
        pushedObject.myTrf.parent = myTrf;
        poolList.Add(pushedObject);
    }
}
