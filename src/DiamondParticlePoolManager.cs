/*
 * Pools and spawns diamond particles. DiaMondsJump and DiaMondsJump2 add the diamonds to the
 * player's total (optional in the first), then pop half the clamped count of particles. The first
 * particle is marked to drive the text animation, and all of them start hopping. PushObject
 * reparents returned particles under myTrf.
 */
using System.Collections.Generic;
using UnityEngine;

public class DiamondParticlePoolManager : MonoBehaviour
{
    public Transform myTrf;
    public DiamondParticle poolObject;
    public List<DiamondParticle> poolList;

    public ImageSizer PumpTrf;
    public RectTransform DiamondTrf;

    public DiamondParticle PopObject()
    {
        DiamondParticle tmpObj;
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
    public void PushObject(DiamondParticle pushedObject)
    {
        pushedObject.myTrf.parent = myTrf;
        poolList.Add(pushedObject);
    }

    public void DiaMondsJump(Vector3 startPosition,int DiamondCount,bool isDiaPlus = true)
    {
        if (isDiaPlus)
        {
            Singleton<DataManager>.GetInstance.Diamond.PlusValue(DiamondCount, false);
        }

        // Clamps the count to 2..21 and halves it with integer division: 1 diamond gives 1
        // particle, 10 give 5, 100 give 10.
        if(DiamondCount <= 1)
        {
            DiamondCount = 2;
        }
        if(DiamondCount > 21)
        {
            DiamondCount = 21;
        }
        for (int i = 0; i < DiamondCount/2; i++)
            {
                DiamondParticle tmpObj = PopObject();
                if(i == 0)
                {
                // Only this particle carries the count, and it gets the clamped value, so passing
                // 100 shows 21.
                tmpObj.ActiveObject(startPosition, true, DiamondCount);
            }
                else
                { 
                tmpObj.ActiveObject(startPosition);
            }
                tmpObj.Jump();
            }


    }

    /// <summary>
    /// Always adds to the total, and uses the staggered straight-up hop.
    /// </summary>
    public void DiaMondsJump2(Vector3 startPosition, int DiamondCount)
    {
        Singleton<DataManager>.GetInstance.Diamond.PlusValue(DiamondCount, false);
        if (DiamondCount <= 1)
        {
            DiamondCount = 2;
        }
        if (DiamondCount > 21  )
        {
            DiamondCount = 21;
        }
        for (int i = 0; i < DiamondCount / 2 ; i++)
        {
            DiamondParticle tmpObj = PopObject();
            if (i == 0)
            {
                tmpObj.ActiveObject(startPosition, true, DiamondCount);
            }
            else
            {
                tmpObj.ActiveObject(startPosition);
            }
            // Each start is delayed 0.02 s more than the last, so the tenth particle waits 0.18 s.
            tmpObj.Jump2(i * 0.02f);
        }
    }
}
