using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled projectile that arcs from a source to a battle unit and gives that unit a shield on
/// arrival.
/// </summary>
public class sheildBright : MonoBehaviour
{
    private float SheildTime = 0.5f;
    public float gap = 0.1f;

    public SheildBrightPoolManager sheildBrightPoolManager;
    public GameObject myObj;
    public Transform myTrf;
    public void DisableObject()
    {
        sheildBrightPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
    public void MissileShoot(Transform sunrise, BattleUnit sunset)
    {
        myObj.SetActive(true);
        myTrf.position = sunrise.position.GetV3Z0();
        StartCoroutine(missileGo(sunrise, sunset));
    }
    /// <summary>
    /// Both ends are re-read every frame, so the arc tracks moving units. The path takes one
    /// second.
    /// </summary>
    private IEnumerator missileGo(Transform sunrise, BattleUnit sunset)
    {
        float journeyTime = 1.0f; //걸릴 시간(초)
        float startTime = Time.time;

        // Plot a parabolic path from A to B
        while (true)
        {
            if (sunset.myHeroData.nowHP == 0)
            {
                DisableObject();
                yield break;
            }
            //포물선형으로 움직이면서 타겟을 따라가게
            Vector3 center = (sunrise.position + sunset.HeroTrf.position) * 0.5F;

            // Apply Y offset to 'center' to make it break off in a parabola
            center -= new Vector3(0, 1, 0);

            // Apply these x/y coordinates to our starting and target positions
            Vector3 riseRelCenter = sunrise.position - center;
            // Lerping around a midpoint lowered by one unit bends the path into an arc.
            // Vector3.Lerp clamps past 1, so the projectile then stays on the target.
            Vector3 setRelCenter = sunset.HeroTrf.position - center;

            // How far can we travel along our journey now?
            float fracComplete = (Time.time - startTime) / journeyTime;

            // Lerp from start to finish relative to 'center', effectively curving our movement path.

            myTrf.position = Vector3.Lerp(riseRelCenter, setRelCenter, fracComplete);
            myTrf.position += center;
            // Within gap (0.1) it gives a 0.5 s shield, returns to the pool and ends the
            // coroutine.
            if (Vector3.Distance(myTrf.position, sunset.HeroTrf.position) <= gap)
            {
                sunset.SuperShieldOn(SheildTime);
                DisableObject();
                yield break;
            }
            yield return null;
        }
    }
}
