/*
 * First-in first-out pool of BattleUnit objects. PushObject only appends the unit: it neither
 * reparents nor deactivates it, so the caller has to handle both.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleUnitPoolManager : MonoBehaviour {

    public BattleUnit poolObject;
    public List<BattleUnit> poolList;

    public BattleUnit PopObject() {
        BattleUnit newObject;
        if (poolList.Count == 0) {
            newObject = Instantiate(poolObject);
        } else {
            newObject = poolList[0];
            poolList.RemoveAt(0);
        }

        return newObject;
    }

    public void PushObject(BattleUnit pushedObject) {
        poolList.Add(pushedObject);
    }
}
