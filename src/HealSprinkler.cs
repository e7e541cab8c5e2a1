/*
 * Plays a pet's battle animation about every two seconds while the battle is in play. It heals by
 * sending a healing missile from the pet to one living hero, picked at random.
 */
using UnityEngine;
using System.Collections;
using TMPro;
public class HealSprinkler : MonoBehaviour
{
    public BattlePet myBattlePet;
    public Animator myAnim;
    private WaitForSeconds ws = new WaitForSeconds(2);
    public OneShotSoundAsset healSound;
    private void OnEnable()
    {
        StartCoroutine(BattleTriggerCor());
    }
    private IEnumerator BattleTriggerCor()
    {
        WaitBoolTrue waitBoolCondition = new WaitBoolTrue(() => Singleton<BattleManager>.GetInstance.nowBattleState == BattleState.Gaming);
        while (true)
        {
            yield return waitBoolCondition;
            yield return ws;
            // The state is checked again after the delay, so no trigger fires if the battle left
            // the playing state during the wait.
            yield return waitBoolCondition;
            myAnim.SetTrigger("BattleTrigger");
        }
    }

    public void HealShoot()
    {
        int maxValue = Singleton<BattleManager>.GetInstance.HeroBattleUnits.BattleUnitList.Count;
        if (maxValue > 0)
        {
            // The upper bound is exclusive, so with 3 heroes the index is 0, 1 or 2.
            int heroIndex = Random.Range(0, maxValue);
            BattleUnit bu = Singleton<BattleManager>.GetInstance.HeroBattleUnits.BattleUnitList[heroIndex];
            Singleton<PoolingManager>.GetInstance.healDotPoolManager.PopObject().MissileShoot(myBattlePet.myTrf, bu);
        }
    }
}
