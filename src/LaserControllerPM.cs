/*
 * First-in first-out pool of LaserController objects. An empty list creates a fresh copy, and
 * pushed objects are appended and reparented under this manager's transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class LaserControllerPM :MonoBehaviour {

    public LaserController poolObject;
    public List<LaserController> poolList;

    public LaserController PopObject() {
        LaserController newObject;
        if (poolList.Count == 0) {
            newObject = Instantiate(poolObject);
        }
        else {
            newObject = poolList[0];
            poolList.RemoveAt(0);
        }

        return newObject;
    }

    public void PushObject(LaserController pushedObject) {
        poolList.Add(pushedObject);
        pushedObject.myTrf.SetParent(transform);
    }
}
