/*
 * Pool and spawner for raindrops. PopObject reuses the oldest pooled drop or instantiates a new
 * one under this object, and PushObject takes drops back under myTrf. DoRain starts a loop that
 * drops one every MakeRainGap seconds until RainOff stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RainParticlePoolManager : MonoBehaviour
{
    public Transform myTrf;
    public RainParticlePool poolObject;
    public List<RainParticlePool> poolList;
    public Vector2 MaxPosition;
    public Vector2 MinPosition;
    public float MakeRainGap = 0.1f;
    Coroutine rainingCor;

    public RainParticlePool PopObject()
    {
        RainParticlePool targetPoolObject;
        if (poolList.Count == 0)
        {
            targetPoolObject = Instantiate(poolObject, transform);
        }
        else
        {
            targetPoolObject = poolList[0];
            poolList.RemoveAt(0);
        }
        return targetPoolObject;
    }

    public void PushObject(RainParticlePool pushedObject)
    {
        pushedObject.myTrf.parent = myTrf;
        poolList.Add(pushedObject);
    }

    public void DoRain(Vector3 centerPosition)
    {

        rainingCor = StartCoroutine(DoRainC(centerPosition));
    }

    public void DoRain()
    {

        rainingCor = StartCoroutine(DoRainC(Vector3.zero));
    }

    public void RainOff()
    {
        StopCoroutine(rainingCor);
    }

    IEnumerator DoRainC(Vector3 centerPosition)
    {

        // The spawn area is the box from MinPosition to MaxPosition, shifted by centerPosition
        // plus (7, 7). With center zero, Min (-5, 0) and Max (5, 2), drops start between x 2 and
        // 12 and between y 7 and 9.
        centerPosition = centerPosition + new Vector3(7f,7f);
        while (true)
        {
            PopObject().DoFall(new Vector3(Random.Range(MinPosition.x, MaxPosition.x), Random.Range(MinPosition.y, MaxPosition.y),0)+centerPosition);

            yield return new WaitForSeconds(MakeRainGap);
        }

    }


}
