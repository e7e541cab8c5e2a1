/*
 * Gets the nearest unit from the opposing side's BattleManager information, passing this unit's
 * position and r; if one is found, the unit detects it and the method returns true.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class EnemySearcher : MonoBehaviour
{
    public BattleUnit myBattleUnit;
    public float r = 1f;

    public bool SearchAnotherEnemy()
    {
        BattleUnit nearestEnemy = Singleton<BattleManager>.GetInstance.GetEnemyBattleUnitInformation(myBattleUnit.isPlayer).GetNearestUnit(myBattleUnit.myTrf.position, r);
        if (nearestEnemy == null)
        {
            return false;
        }
        myBattleUnit.DetectEenemy(nearestEnemy);
        return true;
    }
    
}
