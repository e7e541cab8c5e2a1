/*
 * Pooled circular blocker: OnWall centres it on a unit with 1.5 times the unit's path radius, so 2
 * gives 3. DisableObject returns it to its pool and hides it.
 */
using UnityEngine;

public class TempWall : MonoBehaviour
{
    public TempWallPoolManager myPoolManager;
    public Transform myTrf;
    public GameObject myObj;
    public CircleCollider2D myCol;

    public void OnWall(BattleUnit targetUnit)
    {
        myTrf.position = targetUnit.transform.position;
        myCol.radius = targetUnit.myAIPath.radius * 1.5f;
        myObj.SetActive(true);
    }

    public void DisableObject()
    {
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
}
