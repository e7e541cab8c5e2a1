/*
 * Pool of shark projectiles. PopObject reuses the oldest pushed instance or instantiates a new one
 * under this transform. PushObject reparents an instance to myTrf and queues it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SharkPoolManager : MonoBehaviour
{
  public SharkMakeSkillPool sharkMakeSkillPool;
  public Transform myTrf;

  public SharkBoomSkillPool poolObject;
  public List<SharkBoomSkillPool> poolList;

  public SharkBoomSkillPool PopObject()
  {
    SharkBoomSkillPool returnObject;
    if (poolList.Count == 0)
    {
      returnObject = Instantiate(poolObject, transform);
    }
    else
    {
      returnObject = poolList[0];
      poolList.RemoveAt(0);
    }

    return returnObject;
  }

  public void PushObject(SharkBoomSkillPool pushedObject)
  {
    pushedObject.myTrf.parent = myTrf;
    poolList.Add(pushedObject);
  }
}
