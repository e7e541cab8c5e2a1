/*
 * A pooled pickup that flies to a unit and applies an effect. Jump makes a random relative hop,
 * then chases a BattleUnit with SmoothDamp and heals it by the given value. The BattleUnit
 * MissileShoot flies a 0.7 s arc and heals 10% of full HP. The RoomHeroes overload picks a heal,
 * exp or gold look, arcs to the hero and runs a callback, and RoomJump jumps to a point and runs a
 * callback. A dead or dying battle target, or the end of the gold fade, sends the dot back to the
 * pool through DisableObject; other arrivals end by playing Particle.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class HealDot : MonoBehaviour
{
    public SpriteRenderer myRen;
    public HealDotPoolManager myPoolManager;
    public Transform myTrf;
    public GameObject myObj;
    public Animator myAnim;
    public RuntimeAnimatorController healAnimCtrler;
    public RuntimeAnimatorController expAnimCtrler;
    public RuntimeAnimatorController goldAnimCtrler;
    public OneShotSoundAsset miniHealSoundAsset;

    public float m_DampTime = 10f;
    /// <summary>
    /// SmoothDamp's running velocity, updated by reference on each DoFollowPosition call.
    /// </summary>
    private Vector3 velocity = Vector3.zero;    
    private float margin = 0.1f;
    /// <summary>
    /// Distance within which the chase counts as arrived.
    /// </summary>
    public float gap = 0.1F;
    /// <summary>
    /// Bounds, per axis, of the random landing offset in Jump.
    /// </summary>
    public Vector2 MinPosition = Vector2.one * -2;
    public Vector2 MaxPosition = Vector2.one * 2;
    public float speed = 0.1F;
    /// <summary>
    /// Flight time in seconds of both missile arcs.
    /// </summary>
    private float targetTime = 0.7f;

    public void DisableObject()
    {
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }

    public bool DoFollowPosition(Vector3 target)
    {
        myTrf.position = Vector3.SmoothDamp(myTrf.position, target, ref velocity, 0.2F);

        if (Vector3.Distance(target, myTrf.position) <= gap) return true;

        return false;
    }

    public void Jump(Vector3 startPosition , BattleUnit bu , float healValue)
    {
        myAnim.runtimeAnimatorController = healAnimCtrler;
        myObj.SetActive(true);
        myAnim.Play("Idle");
        myTrf.position = startPosition.GetV3Z0();

        var jumpPower = UnityEngine.Random.Range(1f, 2.5f);
        var jumpArrivePosition = new Vector3(Random.Range(MinPosition.x, MaxPosition.x), Random.Range(MinPosition.y, MaxPosition.y), 0);

        // Distance(p, p + offset) is the length of the offset. For example, offset (1.5, 2, 0) has
        // length 2.5, and with jumpPower 1.5 the duration is (2.5 + 1.5) * 0.1 = 0.4 s.
        var durationValue = ((Vector3.Distance(myTrf.position, myTrf.position + jumpArrivePosition) + jumpPower) * speed);


        // SetRelative makes jumpArrivePosition an offset from the start point rather than a world
        // position.
        myTrf.DOJump(jumpArrivePosition, jumpPower, 1, durationValue).SetRelative().SetEase(Ease.Linear).OnComplete(() =>
          {
              StartCoroutine(GoForHeal(bu , healValue));
          });
    }
    /// <summary>
    /// 미사일 발사형태
    /// </summary>
    public void MissileShoot(Transform startTrf, BattleUnit bu)
    {
        myAnim.runtimeAnimatorController = healAnimCtrler;
        myObj.SetActive(true);
        myAnim.Play("Idle");
        myTrf.position = startTrf.position.GetV3Z0();

       
        StartCoroutine(missileGo(startTrf, bu));
    }

    IEnumerator missileGo(Transform startTrf , BattleUnit bu)
    {
        float timer = 0;

        while (true)
        {
            // Checked before moving each frame, so a target at 0 HP cancels the dot at once.
            if(bu.myHeroData.nowHP == 0)
            {
                DisableObject();
                yield break;
            }

            // Start and end are read again every frame, so the arc follows both units as they
            // move.
            Vector3 StartPosition = startTrf.position;
            var EndStartPosi = StartPosition;
            EndStartPosi.x = bu.HeroTrf.position.x;

            // Control point: halfway along the horizontal from start to target, at the start
            // height plus 5.
            Vector3 TopPosition = StartPosition + (EndStartPosi - StartPosition) / 2 + Vector3.up * 5f;
            timer += Time.deltaTime;

            // These three Lerps form a quadratic Bezier curve. At t = 0.5 the dot sits at 0.25
            // start + 0.5 top + 0.25 target.
            Vector3 m1 = Vector3.Lerp(StartPosition, TopPosition, timer / targetTime);
            Vector3 m2 = Vector3.Lerp(TopPosition, bu.HeroTrf.position, timer / targetTime);

            myTrf.position = Vector3.Lerp(m1, m2, timer / targetTime);

            // Lerp clamps t to 1, so the last frame before this lands exactly on the target.
            if (timer > targetTime)
            {
                // Heals a tenth of full HP, e.g. 50 for a full HP of 500.
                bu.HpPlus(bu.myHeroData.GetFullHp() * 0.1f);

                miniHealSoundAsset.Play();
                myAnim.Play("Particle");

                break;
            }

            yield return null;
        }
    }

    public void MissileShoot(Transform startTrf, RoomHeroes rh , DotType dotType , System.Action act)
    {
        switch (dotType)
        {
            case DotType.Heal:
                myAnim.runtimeAnimatorController = healAnimCtrler;
                break;
            case DotType.Exp:
                myAnim.runtimeAnimatorController = expAnimCtrler;
                break;
            case DotType.Gold:
                myAnim.runtimeAnimatorController = goldAnimCtrler;
                // Gold is shrunk to 0.7 scale, and the scale goes back to 1 when its fade
                // finishes.
                myTrf.localScale = Vector3.one * 0.7f;
                break;
        }

        myObj.SetActive(true);
        myAnim.Play("Idle");
        myTrf.position = startTrf.position.GetV3Z0();

        StartCoroutine(missileGo(startTrf, rh, dotType , act));
    }

    IEnumerator missileGo(Transform startTrf, RoomHeroes rh, DotType dotType , System.Action act)
    {
        float timer = 0;
        // Unlike the BattleUnit version, the start is fixed at launch, and the arc peaks 3 up
        // instead of 5.
        Vector3 StartPosition = startTrf.position;

        while (true)
        {
            Vector3 EndStartPosi = StartPosition;
            EndStartPosi.x = rh.HeroTrf.position.x;
            Vector3 TopPosition = StartPosition + (EndStartPosi - StartPosition) / 2 + Vector3.up * 3f;

            timer += Time.deltaTime;

            Vector3 m1 = Vector3.Lerp(StartPosition, TopPosition, timer / targetTime);
            Vector3 m2 = Vector3.Lerp(TopPosition, rh.HeroTrf.position, timer / targetTime);

            myTrf.position = Vector3.Lerp(m1, m2, timer / targetTime);

            if (timer > targetTime)
            {
                act.Invoke();

                myAnim.Play("Particle");

                // The gold dot alone fades out while growing to 1.5, then restores alpha and scale
                // before returning to the pool.
                if(dotType == DotType.Gold)
                {
                    myRen.DOFade(0, 0.2F).SetEase(Ease.Linear);
                    myTrf.DOScale(1.5f, 0.2F).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        myRen.SetAlpha(1);
                        myTrf.localScale = Vector3.one;
                        DisableObject();
                    });
                }
                break;
            }

            yield return null;
        }
    }

    IEnumerator GoForHeal(BattleUnit bu , float healValue) {

        while (true)
        {
            if(bu.myHeroData.nowHP == 0)
            {
                DisableObject();
                yield break;
            }

            // True once the dot is within gap (0.1) of the hero.
            if (DoFollowPosition(bu.HeroTrf.position))
            {
                bu.HpPlus(healValue);

                miniHealSoundAsset.Play();
                myAnim.Play("Particle");
                break;
            }

            // Checked after the move, so a dot that arrives on the same frame still heals.
            if(bu.myBattleState == HeroBattleState.Deading)
            {
                DisableObject();
                yield break;
            }

            yield return null;
        }
    }


    public void RoomJump(Vector3 startPosition, Vector3 endPosition,float healingValue, TweenCallback tweenCallback)
    {
        myAnim.runtimeAnimatorController = healAnimCtrler;
        myObj.SetActive(true);
        myAnim.Play("Idle");
        myTrf.position = startPosition.GetV3Z0();

        // Not relative, so endPosition is a world point, with a fixed height of 2 and a fixed 0.5
        // s. The callback runs before the sound and particle.
        myTrf.DOJump(endPosition, 2, 1, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            tweenCallback.Invoke();

            miniHealSoundAsset.Play();
            myAnim.Play("Particle");
        });
    }
}
