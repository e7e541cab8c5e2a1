/*
 * Animates a loading screen. One coroutine cycles dots after a LOADING label, and another spawns
 * shooting stars at random heights and intervals; both restart each time the object is enabled.
 * Stars come from a simple list pool, and a new instance is created under myTrf only when the pool
 * is empty. PushObject returns a star to the pool for reuse.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class TitlePanel : MonoBehaviour
{
    public Text LoadingText;
    public RectTransform myTrf;
    private string dot = ".";
    private int limitDot = 3;

    public Float2 YGap;

    public Float2 FallTimeGap;

    public Float2 WaitTimeGap;

    public ShootingStar sample;

    public List<ShootingStar> poolList;

    public float XRight = 724;

    public float MinusValue = 2690;

    void OnEnable()
    {
        StartCoroutine(DotUpdate());
        StartCoroutine(DoShootingStarFall());
    }

    private IEnumerator DotUpdate()
    {
        int index = 0;
        while (true)
        {
            index++;
            // The index runs 1, 2, 3 and then wraps to 0, so the label shows one, two, three and
            // then no dots, changing every 0.3 seconds.
            if (index > limitDot)
                index = 0;
            string tmp = string.Empty;
            for (int i = 0; i < index; i++)
            {
                tmp += dot;
            }
            LoadingText.text = "LOADING" + tmp;
            yield return new WaitForSeconds(0.3f);
        }
    }

    private IEnumerator DoShootingStarFall()
    {
        while (true)
        {
            // Each star starts at x = 724 and a random y inside YGap.
            Vector3 StartPosition = new Vector3(724, Random.Range(YGap.value1, YGap.value2));
            // Subtracting the same amount on both axes sends each star diagonally down and left;
            // with MinusValue 2690, a start of (724, 500) ends at (-1966, -2190).
            Vector3 EndPosition = StartPosition - new Vector3(MinusValue, MinusValue);

            PopObject().DoFall(StartPosition, EndPosition);

            yield return new WaitForSeconds(Random.Range(WaitTimeGap.value1, WaitTimeGap.value2));
        }
    }

    public ShootingStar PopObject()
    {
        ShootingStar popedObject;
        // The oldest pooled star is reused first.
        if (poolList.Count == 0)
            popedObject = Instantiate(sample, myTrf);
        else
        {
            popedObject = poolList[0];
            poolList.RemoveAt(0);
        }
        return popedObject;
    }

    public void PushObject(ShootingStar pushedObject)
    {
        poolList.Add(pushedObject);
    }
}
