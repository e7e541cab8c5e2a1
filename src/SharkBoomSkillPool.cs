/*
 * Pooled shark projectile that homes on the front monster and deals damage scaled to its target's
 * full HP. GoShoot places it near the camera top and picks a target. A per-frame coroutine steers
 * its Rigidbody2D, switches targets when one dies, and calls DoBite on contact, within
 * hittableRadius, when battle leaves Gaming or when no target remains. DoBite halts movement and
 * plays the attack animation and sound; DoBoom applies the damage, spawns a boom particle and
 * returns the shark to sharkPoolManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SharkBoomSkillPool : MonoBehaviour
{
    public SharkPoolManager sharkPoolManager;
    public Animator myAnim;
    public Transform myTrf;
    public GameObject myObj;
    /// <summary>
    /// Current target, reassigned by the coroutine when the original enters Deading.
    /// </summary>
    BattleUnit Target;
    Coroutine missileGoCor;
    public Rigidbody2D myRB;
    public float speed = 6f;
    public OneShotSoundAsset biteSound;

    public void DisableObject()
    {
        sharkPoolManager.PushObject(this);
        myObj.SetActive(false);
    }

    public void GoShoot()
    {
        // Spawns 95 units up and 7 to the left of the camera's x, on z 0.
        Vector3 startPosition = Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position;
        startPosition.z = 0;
        startPosition.y = 95f;
        startPosition.x = startPosition.x - 7;
        myTrf.position = startPosition;
        myObj.SetActive(true);
        BattleUnit target = Singleton<BattleManager>.GetInstance.MonsterBattleUnits.GetFront(false);
        // With no monster left, the shark goes straight back to the pool.
        if (target == null)
        {
            DisableObject();
            return;
        }
        BattleMissileShoot(target);
    }

    public void BattleMissileShoot(BattleUnit target)
    {

        Target = target;
        myAnim.Play("SharkRun");
        missileGoCor = StartCoroutine(BattleMissileGo());


    }
    /// <summary>
    /// 공격당할때
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter2D(Collider2D col)
    {
        // Only a collider whose BattleUnit is the current target starts the bite; other units are
        // ignored here.
        if (Target == col.GetComponent<BattleUnit>())
        {
            DoBite();
        }

    }


    IEnumerator BattleMissileGo()
    {
        while (true)
        {
            if(Target.myBattleState != HeroBattleState.Deading)
            {
                // Velocity is reset toward the target each frame at speed, so the shark curves
                // after a moving target.
                myRB.velocity = (Target.HeroTrf.position - transform.position).normalized * speed;

            }
            else
            {
                BattleUnit newTarget = Singleton<BattleManager>.GetInstance.MonsterBattleUnits.GetFront(false);
                if(newTarget == null)
                {
                    DoBite();
                    yield break;
                }
                Target = newTarget;
            }

            if (Vector3.Distance(Target.HeroTrf.position, transform.position) <= Target.hittableRadius)
            {
                DoBite();
                yield break;
            }

            if(Singleton<BattleManager>.GetInstance.nowBattleState != BattleState.Gaming)
            {
                DoBite();
                yield break;
            }



            yield return null;
        }
    }

    public void DoBite()
    {
        myRB.velocity = Vector3.zero;
        myAnim.Play("SharkAttack");
        biteSound.Play();
        if(missileGoCor != null)
        {
            // Stopping the flight coroutine keeps it from setting velocity again after the stop
            // above.
            StopCoroutine(missileGoCor);
        }
    }

    /// <summary>
    /// // 맞았을 경우
    /// </summary>
    public void DoBoom()
    {
        // Base damage is 10% of the target's full HP; a skill item with buffValue 0.5 raises it to
        // 15%.
        float damage = 0.1f;
        if (sharkPoolManager.sharkMakeSkillPool.mySKillItem)
        {
            damage *= (1+sharkPoolManager.sharkMakeSkillPool.mySKillItem.buffValue);
        }

        Target.GetDamage(Target.myHeroData.GetFullHp()* damage);
        Singleton<SoundManager>.GetInstance.BoomSound.Play();
        Singleton<PoolingManager>.GetInstance.BoomParticlePoolManager.PopObject().ActiveObject(myTrf);
        DisableObject();

    }
}
