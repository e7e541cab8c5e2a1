/*
 * Pools PreviewSkillIcon objects under ParentTrf. When usePopList is set, it also records each
 * handed-out icon in popList. PushAll uses that list to return every icon, and CheckOverlap uses
 * it to test whether a skill's icon is already shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillIconPoolManager : MonoBehaviour
{
    public RectTransform ParentTrf;

    public PreviewSkillIcon sample;
    public List<PreviewSkillIcon> poolList;

    public List<PreviewSkillIcon> popList;

    public bool usePopList = true;

    public void PushAll()
    {
        // cnt is read before the loop and element 0 is pushed each pass, matching PushObject,
        // which removes the pushed icon from popList.
        int cnt = popList.Count;
        for(int i = 0;i<cnt;i++)
        {
            popList[0].PushThis();
        }
    }

    public bool CheckOverlap(int skillNum)
    {
        int cnt = popList.Count;

        for(int i = 0;i<cnt;i++)
        {
            // The test compares the skill's icon sprite with each shown icon's sprite; an empty
            // popList returns false.
            if(Singleton<DataDictionary>.GetInstance.skillInformations[skillNum].mySkillPoolManager.iconSprite == popList[i].myImg.sprite)
            {
                return true;
            }
        }
            return false;
    }
    public PreviewSkillIcon PopObject()
    {
        PreviewSkillIcon tmpObj;
        if (poolList.Count == 0)
        {
            tmpObj = Instantiate(sample, ParentTrf);
        }
        else
        {
            tmpObj = poolList[0];
            poolList.RemoveAt(0);

            
        }
        if (usePopList)
        {
            // Only icons popped while usePopList is true are tracked, so PushAll and CheckOverlap
            // ignore others.
            popList.Add(tmpObj);
        }

        return tmpObj;
    }
    public void PushObject(PreviewSkillIcon pushedObject)
    {
        if(usePopList)
        {
            // Removing first keeps popList limited to icons that are currently out.
            popList.Remove(pushedObject);
        }

        poolList.Add(pushedObject);
    }
}
