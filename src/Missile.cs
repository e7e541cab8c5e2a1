/*
 * Moves a pooled projectile in one of three ways: homing on a target unit, flying straight while
 * checking for the nearest enemy each frame, or, outside battle, moving under physics and reacting
 * to trigger hits. Both battle modes run as a coroutine kept in missileGoCor so that DoBoom can
 * stop it. DoBoom then zeroes the velocity, plays the chosen hit effects and returns the missile
 * to its MissilePoolManager: at once, after InvokeTime, after a fade, or once the trail has
 * drained. Lastdamage keeps the damage of the latest hit.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Sirenix.OdinInspector;
public class Missile : MonoBehaviour
{
    public bool UseAnimation;
    [ShowIf("UseAnimation", true)]
    public Animator myAnim;

    public  bool UseParticleDestory = true;
    [ShowIf("UseParticleDestory", true)]
    public ParticlePoolManager DestroyParticle;

    public bool UseAnimationParticle;
    [ShowIf("UseAnimationParticle", true)]
    public AnimationParticlePoolManager animationParticlePM;

    public bool UseTrail;
    [ShowIf("UseTrail", true)]
    public GhostSprites myGS;

    public Rigidbody2D myRB;
    public float speed = 6;
    public MissilePoolManager myMissilePoolManager;
    [HideInInspector]
    public BattleUnit myHero;
    [HideInInspector]
    public BattleUnit Target;
    public bool isBattleMode;
    [HideInInspector]
    public int myHeroNumber;


    bool isJustGo = false;
    Vector3 startPosition;

    public OneShotSoundAsset missileGenSound;
    public OneShotSoundAsset missileBoomSound;


    /// <summary>
    /// Turns the missile toward the target unless a trail is used. A right-facing hero rotates
    /// about Z only, while a left-facing one is mirrored with a 180 degree turn about Y.
    /// </summary>
    public virtual void BattleMissileShoot(BattleUnit hero, BattleUnit target)
    {
        if (missileGenSound != null)
            missileGenSound.oneShotSound.Play();

        isJustGo = false;
        isBattleMode = true;
        myHero = hero;
        Target = target;
        if (UseTrail)
            myGS.trailSize = 16;
        else
        {
            if (hero.isRight)
                transform.eulerAngles = Vector3.forward * (360 - GameManager.Angle(target.HeroTrf.position - hero.HeroTrf.position) + 90);
            else
                transform.eulerAngles = new Vector3(0, 180, GameManager.Angle(target.HeroTrf.position - hero.HeroTrf.position) + 90);
        }

        missileGoCor = StartCoroutine(BattleMissileGo());

        // A pooled missile can come back fully faded by DoBoom's DOFade, so its color is reset
        // before reuse.
        if (invokeFade)
            myRen.color = Color.white;        
    }

    public Coroutine missileGoCor;

    IEnumerator BattleMissileGo()
    {
        if (UseAnimation)
            myAnim.Play("Entry");


        while (true)
        {
            // 타겟이 죽었을 경우
            if (Target.myBattleState == HeroBattleState.Deading)
            {
                DoBoom();
                yield break;
            }

            // The velocity is recomputed every frame, so the missile bends toward the target's
            // current position. A hit counts when the missile is within the target's
            // hittableRadius, not on collision.
            myRB.velocity = (Target.HeroTrf.position - this.transform.position).normalized * speed;

            if (Singleton<BattleManager>.GetInstance.nowBattleState != BattleState.Gaming)
            {
                DoBoom();
                yield break;
            }

            if (Vector3.Distance(Target.HeroTrf.position, this.transform.position) <= Target.hittableRadius)
            {
                BattleCol();
                yield break;
            }

            yield return null;
        }
    }

    IEnumerator BattleMissileJustGo(Vector3 dir)
    {
        if (UseAnimation)
            myAnim.Play("Entry");

        while (true)
        {
            myRB.velocity = dir * speed;

            // Looks for the nearest enemy of the shooter within 0.1 units of the missile and
            // stores the damage dealt in Lastdamage.
            BattleUnit tmpUnit = Singleton<BattleManager>.GetInstance.GetEnemyBattleUnitInformation(myHero.isPlayer).GetNearestUnit(transform.position, 0.1f);
            if (tmpUnit != null)
            {
                Lastdamage = tmpUnit.GetDamage(myHero, -1, 1, 1);
                DoBoom();
            }

            if (Singleton<BattleManager>.GetInstance.nowBattleState != BattleState.Gaming)
            {
                DoBoom();
                yield break;
            }

            yield return null;
        }
    }

    public void BattleMissileShoot(BattleUnit hero, Vector3 dir)
    {
        isJustGo = true;
        isBattleMode = true;
        myHero = hero;
        // Normalizing makes the flight speed equal speed, whatever the length of dir.
        dir = dir.normalized;

        if (UseTrail)
            myGS.trailSize = 16;
        else
        {
            if (hero.isRight)
                transform.eulerAngles = Vector3.forward * (360 - GameManager.Angle(dir) + 90);
            else
                transform.eulerAngles = new Vector3(0, 180, GameManager.Angle(dir) + 90);

        }

        missileGoCor = StartCoroutine(BattleMissileJustGo(dir));

        if (invokeFade)
            myRen.color = Color.white;        
    }



    const int MissileLayer = 10;
    /// <summary>
    /// The velocity always points to the world left; isRight only sets which way the sprite faces.
    /// </summary>
    public void TrainingMissileShoot(bool isRight)
    {
        isBattleMode = false;
        gameObject.layer = MissileLayer;
        myRB.velocity = speed * Vector2.left;
        if (isRight)
            transform.eulerAngles = Vector3.zero;
        else
            transform.eulerAngles = Vector3.up * 180;
    }

    void BattleCol()
    {
		if (isBattleMode)
        {
            Lastdamage = Target.GetDamage(myHero, -1, 1, 1);
            DoBoom();
		}
    }

    /// <summary>
    /// Triggers matter only in training mode. An object named Rock ends the missile and adds mine
    /// gauge points to the firing hero, found by myHeroNumber. An object tagged SandBag receives
    /// SandBagRot with this missile.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {

        if (!isBattleMode)
        {
            if (col.gameObject.name == "Rock")
            {
                DoBoom();
                Singleton<DataManager>.GetInstance.myHaveHeroes[myHeroNumber].myRoomHero.AddMineGagePoint();
            }
            else if (col.gameObject.tag.Equals("SandBag"))
            {
                col.SendMessage("SandBagRot", this);
            }

        }
    }

    public float Lastdamage;
    public virtual void DoBoom()
    {
        if (missileBoomSound != null)        
            missileBoomSound.oneShotSound.Play();
        
        if (missileGoCor != null)
            StopCoroutine(missileGoCor);

        myRB.velocity = Vector3.zero;

        if (UseAnimation)
            myAnim.Play("Pon");
        

        if (UseParticleDestory)
        {
            ParticleObject particlePool = DestroyParticle.PopObject();
            particlePool.ActiveObject(transform.position, null, true);
        }

        if (UseAnimationParticle)
        {
            AnimationParticlePool particlePool = animationParticlePM.PopObject();
            particlePool.ActiveObject(this.transform);
        }


        if (UseTrail)            
            myGS.DoKill();
        
        // When UseAnimation is set, this method does not return the missile to the pool.
        if (!UseAnimation)
        {
            // A positive InvokeTime in the battle room delays the return, fading myRen to
            // transparent first when invokeFade is on. Otherwise the missile waits for its trail
            // or returns at once.
            if (Singleton<GameManager>.GetInstance.nowRoomState == RoomState.BattleRoom && InvokeTime > 0)
            {
                if (invokeFade)
                    myRen.DOFade(0, InvokeTime).OnComplete(PushObject);
                else
                    Invoke("PushObject", InvokeTime);
            }
            else
            {
                if (UseTrail)
                    StartCoroutine(waitForGhostZero());                
                else
                    PushObject();
            }
        }
    }


    public IEnumerator waitForGhostZero()
    {
        while (true)
        {
            // Returns the missile once the ghost list is down to one entry.
            if (myGS.ghostList.Count == 1)
            {
                PushObject();
                yield break;
            }
            else
            {
                yield return null;
            }
        }
    }
    
    public void BubblePop()
    {
        DoBoom();
    }

    public bool invokeFade;

    [ShowIf("invokeFade", true)]
    public SpriteRenderer myRen;
    public float InvokeTime;
    


    /// <summary>
    /// Hands the missile back to its pool before deactivating it.
    /// </summary>
    public void PushObject()
    {
        myMissilePoolManager.PushObject(this);        
        gameObject.SetActive(false);
    }
}
