/*
 * Pools HeroInformationGraphic objects. PopObject takes the oldest stored instance from the front
 * of the list, or instantiates a child of this transform when the list is empty. PushObject
 * appends without reparenting or deactivating.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroInformationGraphicPoolManager : MonoBehaviour
{
    public HeroInformationGraphic poolObject;
    public List<HeroInformationGraphic> poolList;

    public HeroInformationGraphic PopObject()
    {
        HeroInformationGraphic tmpObj;
        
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
    public void PushObject(HeroInformationGraphic pushedObject)
    {
        poolList.Add(pushedObject);
    }
}
