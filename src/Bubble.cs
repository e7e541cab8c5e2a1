/*
 * A bubble that drifts left when it wakes and moves right at a given speed after GoBubble. Hitting
 * the object named Rock stops it, plays Pon and adds mine gauge to hero HeroNumber's room hero. A
 * SandBag-tagged collider receives SandBagRot, and BubblePop adds training gauge instead.
 */
using UnityEngine;

public class Bubble : MonoBehaviour
{
    public int HeroNumber;
    public Rigidbody2D myRB;
    public Animator myAnimator;
    public float bubbleSpeed = 0.64F;

    void Awake()
    {
        myRB = GetComponent<Rigidbody2D>();
       // A positive bubbleSpeed times -right gives leftward motion at 0.64 units per second.
       myRB.velocity = -bubbleSpeed * Vector2.right;
    }

    public void GoBubble(float speed)
    {
        myRB.velocity = speed * Vector2.right;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.name == "Rock")
        {
            myRB.velocity = Vector2.zero;
            myAnimator.Play("Pon");

            Singleton<DataManager>.GetInstance.myHaveHeroes[HeroNumber].myRoomHero.AddMineGagePoint();
        }
        else if (col.gameObject.tag.Equals("SandBag"))
        {
            col.SendMessage("SandBagRot", this);
        }
    }

    public void BubblePop()
    {
        Singleton<DataManager>.GetInstance.myHaveHeroes[HeroNumber].myRoomHero.AddTrainingGagePoint();

        myRB.velocity = Vector2.zero;
        myAnimator.Play("Pon");
    }

    public void AfterBoom()
    {
        Destroy(gameObject);
    }
}
