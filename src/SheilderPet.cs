/*
 * Battle pet that fires its animation trigger about every five seconds of play while the battle
 * state is Gaming. MakeShield sends a shield toward a random hero unit.
 */
using System.Collections;
using UnityEngine;

public class SheilderPet : MonoBehaviour
{
  public BattlePet myBattlePet;
  public Animator myAnim;
  public OneShotSoundAsset healSound;

  void OnEnable()
  {
    StartCoroutine(cor());
  }

  IEnumerator cor()
  {
    WaitBoolTrue waitBoolTrue = new WaitBoolTrue(() =>
    {
      return Singleton<BattleManager>.GetInstance.nowBattleState == BattleState.Gaming;
    });
    while (true)
    {
      yield return waitBoolTrue;
      // The waits before and after the delay mean the trigger fires only while Gaming. A pause
      // during the five seconds holds the trigger back until play resumes.
      yield return new WaitForSeconds(5);
      yield return waitBoolTrue;
      myAnim.SetTrigger("BattleTrigger");
    }
  }

  public void MakeShield()
  {
    BattleUnitsInfo battleUnitList = Singleton<BattleManager>.GetInstance.HeroBattleUnits;
    int c = battleUnitList.BattleUnitList.Count;

    // With no hero units, no shield is popped. The integer Random.Range excludes c, so the index
    // stays in range.
    if (c > 0)
    {
      BattleUnit randomsBattleUnit = battleUnitList.BattleUnitList[Random.Range(0, c)];

      sheildBright sb = Singleton<PoolingManager>.GetInstance.sheildBrightPoolManager.PopObject();

      sb.MissileShoot(myBattlePet.myTrf, randomsBattleUnit);
    }
  }
}
