/*
 * Battle skill button that spends SP to fire a pooled skill and then shows a cooldown. Three flags
 * gate it: isUsable (SetUsable and SetDisUsable), isPlaying (SetPlaying and SetNotPlaying) and
 * isCool (the cooldown). Presses and clicks act only when the icon is usable, not playing and not
 * cooling. SetSkillIcon must run before a click, since the click reads mySkillPoolManager for the
 * cost, the cooldown and the skill object. The cooldown timer advances only while the battle state
 * is Gaming.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class skillIcon : MonoBehaviour,IPointerClickHandler,IPointerDownHandler,IPointerUpHandler {

    public int myNum;

    public SkillPoolManager mySkillPoolManager;
    public Image myImage;
    public Sprite OriginSprite;
    public Sprite PressSprite;
    public RectTransform SkillIconTrf;
    public Image SkillIconImg;
    public HeadIconPoolManager headIconPoolManager;
    public bool isUsable = true;
    public bool isPlaying;

    public SkillController myPoolManager;
    public GameObject myObj;
    public RectTransform myTrf;

    public GameObject CostObj;
    public HorizontalLayoutGroup horizontalLayoutGroup;
    public Text costText;
    public Image CoolDownImg;
    public bool isCool;
    Coroutine coolTimeCor;
    public void SetPlaying()
    {
        isPlaying = true;
        myImage.sprite = PressSprite;

        // Pressed look: sprite swapped and icon lowered to y -22; SetNotPlaying raises it back to
        // y 20.
        SkillIconTrf.anchoredPosition = Vector2.up * -22;


    }

    public void SetNotPlaying()
    {
        isPlaying = false;
        myImage.sprite = OriginSprite;
        SkillIconTrf.anchoredPosition = Vector2.up * 20;

    }

    public void SetUsable()
    {
        isUsable = true;
        myImage.SetAlpha(0.6f);
        SkillIconImg.SetAlpha(1);
        CostObj.SetActive(true);
        // Changing usability in either direction also cancels any running cooldown.
        CoolTimeOff();

    }

    public void SetDisUsable()
    {
        isUsable = false;
        myImage.SetAlpha(0.2f);
        SkillIconImg.SetAlpha(0.2f);
        CostObj.SetActive(false);
        CoolTimeOff();

    }

    public void SetSkillIcon(SkillPoolManager targetSkillPoolManager)
    {
        SkillIconImg.sprite = targetSkillPoolManager.iconSprite;
        mySkillPoolManager = targetSkillPoolManager;
        // Links both ways so the skill pool manager can reach this button.
        targetSkillPoolManager.mySkillBtn = this;
        SkillIconImg.SetNativeSize();
        myObj.SetActive(true);

    }

    public void OnPointerClick(PointerEventData eventData) {

        // The && chain stops early, so UseStat, which takes the SP, is reached only after every
        // other check passes.
        if (isUsable&&isPlaying == false& isCool == false&& Singleton<BattleManager>.GetInstance.nowBattleState == BattleState.Gaming&& Singleton<BattleManager>.GetInstance.skillController.UseStat(mySkillPoolManager.poolObject.GetNeedSp()))
        {
            //오브젝트가 생성되고 사용되고 생성된 다음
            if (mySkillPoolManager.PopObject().UseSkill(this) == false)
            {
                // The skill could not be used, so the SP taken by UseStat is given back and no
                // cooldown starts.
                Singleton<BattleManager>.GetInstance.skillController.AddSp(mySkillPoolManager.poolObject.GetNeedSp());
            }
            else
            {
                CoolTimeOn(mySkillPoolManager.poolObject.CoolTime);

            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A playing or cooling icon keeps its current look on press and release.
        if (isUsable && isPlaying == false& isCool == false)
        {
            myImage.sprite = PressSprite;
            SkillIconTrf.anchoredPosition = Vector2.up * -22f;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {

        if (isUsable && isPlaying == false& isCool == false)
        {
            myImage.sprite = OriginSprite;
            SkillIconTrf.anchoredPosition = Vector2.up * 20f;
        }
    }

    public void DisableObject()
    {
        //자신은  매니저에게 반환
        myPoolManager.PushObject(this);
        //자신을 비활성화
        myObj.SetActive(false);
    }

    public void SetCost()
    {
        costText.text = mySkillPoolManager.poolObject.GetNeedSp().ToString();
        horizontalLayoutGroup.layoutRefresh();
    }

    void CoolTimeOn(float fullTime)
    {
        CoolDownImg.gameObject.SetActive(true);
        isCool = true;
        coolTimeCor = StartCoroutine(CorCoolTime(fullTime));
    }

    void CoolTimeOff()
    {
        CoolDownImg.gameObject.SetActive(false);
        isCool = false;
        // coolTimeCor is null before the first cooldown, so the stop is guarded.
        if(coolTimeCor != null)
        {
            StopCoroutine(coolTimeCor);
        }

    }

    IEnumerator CorCoolTime(float fullTime)
    {
        float timer = 0;

        // Created once and reused for every pause.
        WaitBoolTrue waitBoolTrue = new WaitBoolTrue(() => Singleton<BattleManager>.GetInstance.nowBattleState == BattleState.Gaming);

        while (true)
        {
            if (Singleton<BattleManager>.GetInstance.nowBattleState != BattleState.Gaming)
            {
                // Suspends the timer until the battle is back in Gaming, so paused time does not
                // count.
                yield return waitBoolTrue;
            }
            timer += Time.deltaTime;
            if(timer >= fullTime)
            {
                // Hides the overlay, clears isCool and stops this coroutine through coolTimeCor.
                CoolTimeOff();
            }

            // The fill shows the share of time left: with fullTime 10 and timer 4 it is 0.6.
            CoolDownImg.fillAmount = (fullTime-timer)/fullTime;

            yield return null;
        }
    }
}
