/*
 * Pooled hero preview that plays a hero's walking animation and slides in or out with DOTween.
 * SetOn copies dPivot from DataDictionary and the animator controller from the matching
 * AreaManager room hero, then sets position (0, 180) and scale 150. FadeOn tweens position and
 * alpha in over 0.3 s; FadeOff tweens them out and calls DisableObject when the fade completes.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HeroInformationGraphic : MonoBehaviour
{
    public HeroInformationGraphicPoolManager myPoolManager;
    public Transform myTrf;
    public Transform WalkAnimTrf;
    public GameObject myObj;
    public Animator WalkAnim;
    public SpriteRenderer myRen;
    public void ActiveObject(Transform TargetPosition)
    {
        Vector2 tempV2 = Camera.main.WorldToViewportPoint(TargetPosition.position);
        myObj.SetActive(true);
    }
    public void DisableObject()
    {
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
    public void SetOn(HeroData heroData)
    {
        WalkAnimTrf.localPosition = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[heroData.myUniqueHeroNumber].dPivot;
        WalkAnim.runtimeAnimatorController = AreaManager.GetInstance.myRoomHeroes[heroData.myUniqueHeroNumber].poolObject.HeroAnimator.runtimeAnimatorController;
        WalkAnim.SetInteger("State", 0);
        gameObject.SetActive(true);
        myTrf.localPosition = Vector3.up * 180;
        myTrf.localScale = new Vector3(150, 150, 2);
    }
    /// <summary>
    /// isRight moves the graphic rightward in both methods: FadeOn starts it at x = -360 and
    /// FadeOff ends it at x = 360, both at y = 180.
    /// </summary>
    public void FadeOn(bool isRight, HeroData heroData)
    {
        SetOn(heroData);
        Vector3 startV3;
        if (isRight)
            startV3 = Vector3.up * 180 + Vector3.left * 360;
        else
            startV3 = Vector3.up * 180 + Vector3.right * 360;
        myTrf.localPosition = startV3;
        myTrf.DOLocalMove(Vector3.up * 180, 0.3f);
        myRen.color = new Color(1, 1, 1, 0);
        myRen.DOFade(1, 0.3f);
    }
    public void FadeOff(bool isRight)
    {
        Vector3 targetV3;
        if (isRight)
            targetV3 = Vector3.up * 180 + Vector3.right * 360;
        else
            targetV3 = Vector3.up * 180 + Vector3.left * 360;
        myTrf.localPosition = Vector3.up * 180;
        myTrf.DOLocalMove(targetV3, 0.3f);
        myRen.DOFade(0, 0.3f).OnComplete(DisableObject);
    }
}
