/*
 * Generic pool: PopObject takes the first stored instance, or clones sample when the list is
 * empty. PushObject puts an instance back in the list for later reuse.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

// 풀매니저 템플릿화
public class TPoolManager<t> : MonoBehaviour where t : MonoBehaviour
{
    public t sample;
    public Transform myTrf;
    public List<t> poolList;
    public t PopObject()
    {
        t pooled;
        if (poolList.Count > 0) //잉여개체가 있으면
        {
            pooled = poolList[0];
            poolList.RemoveAt(0);
        }
        else //잉여개체가 부족하면
        {
            pooled = Instantiate(sample);
        }
        return pooled;
    }

    public void PushObject(t pushedObject)
    {
        poolList.Add(pushedObject);
    }
}
