/*
 * While enabled and the battle is in the Gaming state, strikes a random enemy of myBu every 2.5
 * seconds. Each strike deals damage, shakes the camera, plays a lightning particle and plays a
 * sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ThunderMaker : MonoBehaviour
{

    public BigLightningParticlePoolManager lightningParticlePM;
    public OneShotSoundAsset thunderSoundAsset;
    public BattleUnit myBu;
    WaitForSeconds ws = new WaitForSeconds(2.5f);
    void OnEnable()
    {
        StartCoroutine(CorThunder());
    }

    IEnumerator CorThunder()
    {
        var waitBoolTrue = new WaitBoolTrue(()=>Singleton<BattleManager>.GetInstance.nowBattleState == BattleState.Gaming);
        while (true)
        {
            yield return waitBoolTrue;
            yield return ws;
            yield return waitBoolTrue;
            ThunderShoot();
        }
    }


    public void ThunderShoot()
    {
        var mUnits = Singleton<BattleManager>.GetInstance.GetEnemyBattleUnitInformation(myBu.isPlayer);

        if (mUnits.BattleUnitList.Count == 0)
            return;
        
        // The integer form of Random.Range excludes its maximum, so the index is always within the
        // list.
        BattleUnit targetUnit = mUnits.BattleUnitList[Random.Range(0, mUnits.BattleUnitList.Count)];

        targetUnit.GetDamage(myBu, -1, 1, 1);

        // Killing earlier tweens and resetting the camera first keeps repeated shakes from leaving
        // it offset.
        Camera.main.transform.DOKill();
        Camera.main.transform.localPosition = Vector3.zero;
        Camera.main.transform.DOShakePosition(0.2f, 0.5f, 120, 90, false, true);
        
        lightningParticlePM.PopObject().DoLight(targetUnit.myTrf.position);

        thunderSoundAsset.Play();

    }

}
