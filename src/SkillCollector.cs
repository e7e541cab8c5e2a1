/*
 * Runs two battle skills as coroutines. The shield skill gives every hero unit a shield, waits out
 * its length and then disables every object held in genObjs; the earthquake stuns all monsters,
 * shakes the camera and spawns rising rocks until the stun ends.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class SkillCollector : MonoBehaviour
{
    public BattleUnit myBattleUnit;

    [HideInInspector] public List<GameObjectPool> genObjs;
    public AnimationParticlePoolManager buff36Particle;

    #region 변수
    private Coroutine rockMakeCor;
    #endregion

    public void ShiledAll()
    {
        StartCoroutine(BuffOn());
    }

    IEnumerator BuffOn()
    {
        BattleUnitsInfo tmpBattleInfo = BattleManager.GetInstance.HeroBattleUnits;


        // Used both as the shield value passed to each unit and as the wait in seconds before
        // genObjs is cleared.
        float BuffValue = 2;

        //자신에게만 나와야함.
        buff36Particle.PopObject().ActiveObject(myBattleUnit.myShadow.transform);

        for (int i = 0; i < tmpBattleInfo.BattleUnitList.Count; i++)
        {
            tmpBattleInfo.BattleUnitList[i].SuperShield2On(BuffValue);
        }
        SoundManager.GetInstance.buffSound.Play();


        yield return new WaitForSeconds(BuffValue);

        // The count is read once because each pass removes index 0, which shortens the list.
        int cnt = genObjs.Count;
        for (int i = 0; i < cnt; i++)
        {
            genObjs[0].DisableObject();
            genObjs.RemoveAt(0);
        }
    }

    public void EarthQuake()
    {
        StartCoroutine(DoEarthQuake());
    }

    IEnumerator DoEarthQuake()
    {
        rockMakeCor = StartCoroutine(RockMake());
        float StunTime = 1.5f;

        BattleManager.GetInstance.MonsterBattleUnits.AllStun(StunTime);
        Tween tmpTween = Camera.main.transform.DOShakePosition(StunTime, 0.5f, 60, 90, false, true);
        SoundManager.GetInstance.audioSourcePoolManager.PopObject().LoopPlay(PoolingManager.GetInstance.earthQuakeLoopClip, StunTime * 0.66f);

        yield return new WaitForSeconds(StunTime);
        // Rock spawning stops when the stun ends, though rocks already moving finish their flight.
        StopCoroutine(rockMakeCor);

        yield return tmpTween.WaitForCompletion();
    }

    IEnumerator RockMake()
    {
        while (true)
        {
            int r = Random.Range(0, PoolingManager.GetInstance.randomRocks.Length);

            GameObjectPool tmpObj = PoolingManager.GetInstance.randomRocks[r].PopObject();
            tmpObj.myObj.SetActive(true);
            // Rocks start 13 units below the camera at a random x within 13 either side, and rise
            // 26 so they end 13 above it.
            tmpObj.myTrf.position = GlobalUIManager.GetInstance.mainCamTrf.position + new Vector3(Random.Range(-13f, 13f), -13f, 10);
           
            tmpObj.myTrf.DOMoveY(26, Random.Range(0.5f, 1f)).SetRelative().SetEase(Ease.Linear).OnComplete(tmpObj.DisableObject);

            yield return new WaitForSeconds(Random.Range(0.05f, 0.1f));
        }
    }
}
