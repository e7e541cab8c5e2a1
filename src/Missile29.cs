/*
 * In battle, DoBoom stops the flight, sends a heal dot from the target to every unit in the list
 * fetched for the opposite of the shooter's side, and returns the missile to the pool.
 */
using UnityEngine;

public class Missile29 : Missile
{
	public HealDotPoolManager myHealDots;
	public override void DoBoom()
	{
		if (isBattleMode)
		{
			if (missileGoCor != null)
				StopCoroutine(missileGoCor);

			myRB.velocity = Vector3.zero;
			BattleUnitsInfo myBUIs = Singleton<BattleManager>.GetInstance.GetEnemyBattleUnitInformation(!myHero.isPlayer);

			for (int i = 0; i < myBUIs.BattleUnitList.Count; i++)
			{
				var temp = myHealDots.PopObject();
				// Each dot carries Lastdamage / 20, so a hit of 200 gives 10 per unit.
				temp.Jump(Target.HeroTrf.position, myBUIs.BattleUnitList[i], Lastdamage / 20);
			}
			PushObject();
		}
		else
		{
			PushObject();
		}
	}
}
