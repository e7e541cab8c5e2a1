/*
 * Keeps a pool of face icons under one parent. Shown icons move from the idle list into the active
 * list, and hidden ones go back. New copies are created only when no idle icon is left.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class HeadIconPoolManager : MonoBehaviour
{
    public RectTransform myTrf;
    public HeadIconPool poolObject;
    public List<HeadIconPool> poolList;
    public List<HeadIconPool> popList;
    public void AddHeadIcon(BattleUnit bu)
    {
        HeadIconPool hip = PopObject();
        hip.HeadIconOn(bu);       
    }
    /// <summary>
    /// Matches by sprite, so the first active icon showing this unit's face is released; with no
    /// such icon, none is.
    /// </summary>
    public void RemoveHeadIcon(BattleUnit bu)
    {
        HeadIconPool hip = null;
        for (int i = 0, end = popList.Count; i < end; i++)
        {
            // Compares each active icon's current sprite with the sprite this unit would show.
            if (popList[i].myImg.sprite == popList[i].GetHeadIcon(bu))
            {
                hip = popList[i];
                // The icon leaves the active list before it is disabled and pushed back, so it is
                // never in both lists.
                popList.RemoveAt(i);
                break;
            }
        }
        if (hip != null)
            hip.DisableObject();
    }
    public void ClearHeadIcon()
    {
        // The count is read once, and index 0 is always used because each removal shifts the list.
        for (int i = 0, end = popList.Count; i < end; i++)
        {
            popList[0].DisableObject();
            popList.RemoveAt(0);
        }
    }

    public HeadIconPool PopObject()
    {
        HeadIconPool hip;
        if (poolList.Count == 0)
        {
            // With no idle icon left, a new copy is created under this manager's transform.
            hip = Instantiate(poolObject, myTrf);
        }
        else
        {
            hip = poolList[0];
            poolList.RemoveAt(0);
        }
        popList.Add(hip);
        return hip;
    }
    public void PushObject(HeadIconPool pushedObject)
    {
        // Returned icons are put back under this manager's transform.
        pushedObject.myTrf.parent = myTrf;
        poolList.Add(pushedObject);
    }
}
