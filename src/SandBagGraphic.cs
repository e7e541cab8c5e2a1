/*
 * Switches a sandbag sprite between its idle and hit looks, tracking the state in isHit, and plays
 * the hit sound only while the gym area's sound is on.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class SandBagGraphic : MonoBehaviour
{
    public Transform myTrf;
    public GameObject myGameObject;
    public SpriteRenderer myRen;

    public Sprite IdleSprite;
    public Sprite HitSprite;

    public bool isHit;

    public void SetIdle()
    {
        isHit = false;
        myRen.sprite = IdleSprite;
    }
    public void SetHit()
    {
        isHit = true;
        myRen.sprite = HitSprite;
        if (AreaManager.GetInstance.GYMArea.isSoundOn)
            SoundManager.GetInstance.sandBagHitSound.Play();
    }
    /// <summary>
    /// Inspector button that fills the cached transform and game object references from this
    /// component.
    /// </summary>
    [Button]
    void TmpButton()
    {
        myTrf = transform;
        myGameObject = gameObject;
    }
}
