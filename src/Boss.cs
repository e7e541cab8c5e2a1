/*
 * Runs the character's speech bubble, a saved timed burning mode and repeating ad offers. Idle,
 * hero and room talk requests pass CheckCantTalk and a 30-second gap, then DoTalk types the text
 * with DOTween and stops any typing coroutine already running. The burning flag and remaining time
 * live in BoolSaver and FloatSaver, so Start resumes a saved run; RoomBurningCor counts it down
 * each frame and calls RoomBurningOff at zero. BurningTimer starts AdRequestDo every 300 s, and
 * AskSeeAd heals through the path picked by that offer's coin flip.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class Boss : MonoBehaviour
{
    public ContentSizeFitter fitter;
    public GameObject DialogueBoxObj;
    public Text DialogueText;
    public VerticalLayoutGroup layoutGroup;
    public Animator bossAnim;
    public bool TalkOn = false;
    public CanvasGroup myCg;
    public CanvasGroup canvasGroup;
    Coroutine talkC;

    /// <summary>
    /// Seconds between idle talk attempts.
    /// </summary>
    float AnyTalkGap = 60;
    /// <summary>
    /// Starting at -29 with a 30 s gap, Time.time + 29 &lt; 30 holds only while Time.time &lt; 1,
    /// so talking is allowed from the first second on.
    /// </summary>
    float lastTalkTime = -29f;
    /// <summary>
    /// Least number of seconds between two accepted talks, for any source.
    /// </summary>
    float leastTime = 30;
    public List<string> commanderTalks;

    string debugText = "Hello!\nNice to meet you.";
    string debugText2 = "안녕\n잘 부탁해.";

    /// <summary>
    /// Saved under these keys, so Start can pick up a burning run that was on.
    /// </summary>
    public BoolSaver isBurningOnSaver = new BoolSaver("isGlobalFeverModeOn", false, false, false);
    public FloatSaver timeSaver = new FloatSaver("globalFeverModeTime", 0, false, 0);

    Coroutine roomBurningC;
    public bool isBurningOn;
    public Text burningTimeText;
    public GameObject burningTimeObj;
    public RectTransform buringTimeBoxTrf;
    float timer;


    float AdRequestGap = 300;
    Coroutine adCor;
    bool isAdTalkOn;
    public GameObject ADIconObj;
    public RectTransform ADIconTrf;
    public Text AdIconText;
    public Image dialogueBoxImg;
    public DOTweenAnimation dialogBoxDotweenAni;
    public RectTransform dialogueBoxTrf;
    private bool isBurningChance;


    void Start()
    {
        // Adds 0 seconds; RoomBurningCor then reads the saved remaining time itself.
        if (isBurningOnSaver.GetValue())
        {
            RoomBurningOn(0);
        }

        StartCoroutine(BurningTimer());
        StartCoroutine(AnyTalkTimer());
    }

    public void TalkOff()
    {
        TalkOn = false;

        // Fades over 0.3 s; the TalkOn check keeps the box active if a new talk begins before the
        // fade ends.
        canvasGroup.DOFade(0, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (!TalkOn) DialogueBoxObj.SetActive(false);
        });
        bossAnim.SetBool("isTalk", false);
    }

    public void DoTalk(string stringValue)
    {
        // Only one typing coroutine may write DialogueText, so the previous one is stopped first.
        if (talkC != null) StopCoroutine(talkC);
        talkC = StartCoroutine(DoTalkC(stringValue));
    }


    IEnumerator DoTalkC(string stringValue , bool DoTalkOff = true)
    {
        DialogueBoxObj.SetActive(true);
        TalkOn = true;
        bossAnim.SetBool("isTalk", true);
        DialogueText.text = string.Empty;
        layoutGroup.layoutRefresh();
        canvasGroup.alpha = 1;
        // Kills a pending TalkOff fade, which would otherwise still fade out and hide the new
        // talk.
        canvasGroup.DOKill();

        // Speed-based with 16, so the text types at a fixed rate; a 32-character line takes about
        // 2 s. The layout is refreshed on every update so the box grows with the text.
        yield return DialogueText.DOText(stringValue, 16, true).SetSpeedBased().SetEase(Ease.Linear).OnUpdate(() =>
        {
            layoutGroup.layoutRefresh();
        }).OnComplete(() => {
            bossAnim.SetBool("isTalk", false);
        }).WaitForCompletion();

        // Ad offers pass false, so their bubble stays up through the icon countdown.
        if (DoTalkOff)
        {
            yield return new WaitForSeconds(1);
            TalkOff();
        }
    }

    IEnumerator AnyTalkTimer()
    {
        var talkGapWait = new WaitForSeconds(AnyTalkGap);
        // The first idle talk comes after 30 s, then one every 60 s, each still subject to the
        // checks in AnyTalkOn.
        yield return new WaitForSeconds(AnyTalkGap / 2);

        while (true)
        {

            AnyTalkOn();
            yield return talkGapWait;
        }
    }

    public void AnyTalkOn()
    {
        int talkIndex = UnityEngine.Random.Range(0, commanderTalks.Count);

        if (CheckCantTalk()) return;
        if (CheckTalkTimeGap()) return;

        SetLastTalkTime();
        DoTalk(Singleton<LocaleManager>.GetInstance.GetValue( commanderTalks[talkIndex] ));
    }



    void SetLastTalkTime()
    {
        lastTalkTime = Time.time;
    }

    public bool CheckTalkTimeGap()
    {
        // True means too soon, and the caller then drops the talk.
        if (Time.time - lastTalkTime < leastTime) return true;
        else return false;
    }

    /// <summary>
    /// Talk is blocked while one is showing, while burning is on, or in the battle room.
    /// </summary>
    bool CheckCantTalk()
    {
        if (TalkOn) return true;
        if (isBurningOn) return true;
        if (Singleton<GameManager>.GetInstance.nowRoomState == RoomState.BattleRoom) return true;
        return false;
    }

    public void HeroTalkOn(HeroBasicData heroBasicData)
    {
        if (CheckCantTalk()) return;
        if (CheckTalkTimeGap()) return;
        // An extra random roll can also skip a hero talk.
        if (MyExtensions.GetPercentBool(0.5f)) return;
        if (heroBasicData.commanderTalks.Count == 0) return;
        SetLastTalkTime();

        int talkIndex = UnityEngine.Random.Range(0, heroBasicData.commanderTalks.Count);
        DoTalk(Singleton<LocaleManager>.GetInstance.GetValue( heroBasicData.commanderTalks[talkIndex]));
    }

    public void RoomTalkOn(Area area)
    {
        if (CheckCantTalk()) return;
        if (area.commanderTalks.Count == 0) return;
        if (CheckTalkTimeGap()) return;

        SetLastTalkTime();

        int talkIndex = UnityEngine.Random.Range(0, area.commanderTalks.Count);
        DoTalk(Singleton<LocaleManager>.GetInstance.GetValue( area.commanderTalks[talkIndex]));
    }


    /// <summary>
    /// Keeps locale keys, not text; they are translated only when spoken.
    /// </summary>
    public void TalkSet(CSVImporter cSVImporter)
    {
        commanderTalks.Clear();

        int i = 0;
        while (true)
        {
            // Keys are probed as Commander.Talk.Any.1, .2 and so on up to the first number
            // missing. If 1 to 3 exist and 4 does not, three keys are kept and 5 is never checked.
            var stringValue = "Commander.Talk.Any." + (i + 1);
            if (cSVImporter.rowheaderKeyDic.ContainsKey(stringValue))
            {
                commanderTalks.Add(stringValue);
            }
            else
            {
                break;
            }
            i++;
        }
    }

    public void RoomBurningOn(float seconds)
    {
        // Extra seconds are always saved. A running countdown also gets them through timer,
        // because the coroutine reads timeSaver only when it starts.
        timeSaver.PlusValue(seconds);
        isBurningOnSaver.SetValue(true);

        // The time box pops in from 0.3 scale to full size over 0.2 s.
        buringTimeBoxTrf.localScale = Vector2.one * 0.3f;
        buringTimeBoxTrf.DOScale(1, 0.2f);
        
        AreaManager.GetInstance.AllHeroFerverOn();

        if (isBurningOn)
        {
            timer += seconds;
        }
        else
        {
            isBurningOn = true;
            roomBurningC = StartCoroutine(RoomBurningCor());
        }
    }

    public void RoomBurningOff()
    {
        isBurningOnSaver.SetValue(false);

        isBurningOn = false;
        StopCoroutine(roomBurningC);
        AreaManager.GetInstance.AllHeroFerverOff();

        buringTimeBoxTrf.DOScale(0.3f, 0.2f).SetEase(Ease.InQuad).OnComplete(() =>
        {
            // Hides the box only if burning was not switched on again during the 0.2 s shrink.
            if (!isBurningOn) burningTimeObj.SetActive(false);
        });
    }

    IEnumerator RoomBurningCor()
    {
        burningTimeObj.SetActive(true);
        timer = timeSaver.GetValue();

        // Saving starts once a full second has passed since the start. With 120 s saved, it begins
        // when timer reaches 119 and repeats every frame after that.
        float lateTime = timer;

        while (true)
        {
            timer -= Time.deltaTime;

            if (timer <= 0)
            {
                timer = 0;
                // The coroutine ends itself here, also when the first frame ends it before
                // StartCoroutine has handed back its handle.
                RoomBurningOff();
                yield break;
            }
            else if (lateTime - timer >= 1)
            {
                timeSaver.SetValue(timer);
            }
            burningTimeText.text = RealTimeChecker.GetTimerStringSeconds(timer);

            yield return null;
        }

    }

    IEnumerator BurningTimer()
    {
        // An ad offer is started every 300 s, unless an earlier one is still running.
        var adRequestWait = new WaitForSeconds(AdRequestGap);
        while (true)
        {
            yield return adRequestWait;
            if (adCor == null)
                adCor = StartCoroutine(AdRequestDo());
        }
    }

    IEnumerator AdRequestDo()
    {
        // Waits until talking is allowed, the room is the base room and the pop-up panel is
        // hidden. The 30 s talk gap is not checked here.
        yield return new WaitBoolTrue(() =>
        {
            return !CheckCantTalk() && Singleton<GameManager>.GetInstance.nowRoomState == RoomState.BaseRoom && !Singleton<GlobalUIManager>.GetInstance.popUpPanel.myGameObject.activeSelf;
        });

        isAdTalkOn = true;

        // An ordinary talk in progress gives way to the offer.
        if (talkC != null) StopCoroutine(talkC);

        // The flip is kept so AskSeeAd later takes the heal path that matches the line shown.
        isBurningChance = MyExtensions.GetPercentBool(0.5f);

        if (isBurningChance)
        {
            talkC = StartCoroutine(DoTalkC(Singleton<LocaleManager>.GetInstance.GetValue("Commander.Talk.Burning"), false));
        }
        else
        {
            talkC = StartCoroutine(DoTalkC(Singleton<LocaleManager>.GetInstance.GetValue("Commander.Talk.Healing"), false));
        }

        // With DoTalkOff false, this returns once the typing finishes, and the bubble stays
        // visible.
        yield return talkC;

        ADIconObj.SetActive(true);

        ADIconTrf.localScale = Vector2.zero;
        yield return ADIconTrf.DOScale(1, 0.2f);

        // The icon counts 30 down to 1, one step per second, then shows 0.
        var secondsCount = 30;
        for (int i = 0; i < secondsCount; i++)
        {
            AdIconText.text = (secondsCount - i).ToString();
            yield return new WaitForSeconds(1);
        }
        AdIconText.text = (secondsCount - 30).ToString();


        dialogueBoxTrf.localScale = Vector3.one;
        TalkOff();
        ADIconObj.SetActive(false);

        // Clearing adCor lets BurningTimer start the next offer on its next 300 s tick.
        isAdTalkOn = false;
        adCor = null;
    }

    /// <summary>
    /// Cancels an offer at any stage and clears adCor so a later one can start.
    /// </summary>
    public void OffAdRequest()
    {
        TalkOff();
        ADIconObj.SetActive(false);
        isAdTalkOn = false;

        if(adCor != null)StopCoroutine(adCor);
        adCor = null;
    }

    public void AskSeeAd()
    {
        if (isBurningChance)
        {
            Singleton<GlobalUIManager>.GetInstance.revivalPanel.HealAllByYoutube();
        }
        else
        {
            Singleton<GlobalUIManager>.GetInstance.revivalPanel.HealAllByAd();
        }
    }
}
