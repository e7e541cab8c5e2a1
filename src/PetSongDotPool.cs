/*
 * Animates a healing projectile. MissileShoot shows it at the start point, grows its scale from
 * zero, and starts a coroutine that moves it along a curve to the hero over targetTime seconds.
 * When time is up it heals the hero by healValue, fades and swells, then returns to its pool.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class PetSongDotPool : MonoBehaviour
{

    public PetSongDotPoolManager myPoolManager;
    public GameObject myObj;
    public Transform myTrf;

    public SpriteRenderer myRen;
    float targetTime = 0.5f;
    
    public void MissileShoot(Transform startTrf, RoomHeroes rh,int healValue)
    {
        myRen.SetAlpha(1);
        myObj.SetActive(true);
        myTrf.position = startTrf.position.GetV3Z0();
        myTrf.localScale = Vector2.zero;
        myTrf.DOScale(1, 0.2f);
        StartCoroutine(missileGo(startTrf, rh,healValue));
    }
    IEnumerator missileGo(Transform startTrf, RoomHeroes rh,int healValue)
    {
        float timer = 0;
        Vector3 StartPosition = startTrf.position;
        while (true)
        {
            Vector3 EndPosition = rh.HeroTrf.position;

            // The control point sits midway between start and hero, raised 3 units; it is
            // recomputed each frame, so the arc follows a moving hero.
            Vector3 TopPosition = StartPosition + ((EndPosition - StartPosition) / 2) + Vector3.up * 3;

            timer += Time.deltaTime;

            // Lerping between two lerps gives a quadratic Bezier point; at timer 0.25 with
            // targetTime 0.5, t is 0.5.
            Vector3 m1 = Vector3.Lerp(StartPosition, TopPosition, timer / targetTime);
            Vector3 m2 = Vector3.Lerp(TopPosition, rh.HeroTrf.position, timer / targetTime);
            myTrf.position = Vector3.Lerp(m1, m2, timer / targetTime);

            // The heal fires on the first frame past 0.5 s; Lerp clamps t to 1, so the dot is then
            // on the hero.
            if (timer > targetTime)
            {
                rh.HpPlus(healValue);

                myRen.DOFade(0, 0.2f).SetEase(Ease.InQuad);
                myTrf.DOScale(1.5f, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                 {
                     myTrf.localScale = Vector3.one;
                     DisableObject();

                 });

                yield break;
            }

            yield return null;
        }
    }


    public void DisableObject()
    {
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
}
