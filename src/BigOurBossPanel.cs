/*
 * Runs a boss dialogue overlay. DoDialogue fades in the dialogue box, a dimmed background and the
 * boss image, types the text while the boss plays its speaking animation, then waits for taps: one
 * tap finishes the typing and a further tap ends the line. The flags isDialogueBoxOn and
 * isBossImgOn record whether the box and image have been faded in, so later lines skip the fade.
 * BossMoveAnimation moves and shrinks the large boss image, then swaps it for the small boss
 * object and hides the panel.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BigOurBossPanel : MonoBehaviour
{
    public GameObject miniBoss;
    public Text dialogueText;
    public RectTransform BossTrf;
    public Animator bossAnim;

    private bool dialogueAnimPlaying;
    private bool ButtonClicked;

    private string tmp = "골드는 전투에서 획득할 수도 있지만\n<color=yellow>광산 방</color>에서도 얻을 수 있다네";

    private char blank = ' ';
    private char lb = '\n';

    private bool isDialogueBoxOn;
    public Image dialougeBoxImg;

    private bool isBossImgOn;
    public Image BossImg;

    public Image DialogueButtonImg;

    /// <summary>
    /// Clearing here means a click counts only during the frame it arrived in. A coroutine that is
    /// waiting on ButtonClicked sees it in that frame, and a later wait cannot pick up a stale
    /// click.
    /// </summary>
    private void LateUpdate()
    {
        if (ButtonClicked)
        {
            ButtonClicked = false;
        }
    }

    public void DoButtonClick()
    {
        ButtonClicked = true;
    }

    /// <summary>
    /// Only the box tween is awaited. The text fades over the same duration, so both finish
    /// together.
    /// </summary>
    public IEnumerator DialougeBoxFadeIn(float dur = 0.3f)
    {
        isDialogueBoxOn = true;
        dialougeBoxImg.gameObject.SetActive(true);
        dialougeBoxImg.SetAlpha(0);
        dialogueText.SetAlpha(0);
        dialogueText.text = string.Empty;


        Tween tmp =
        dialougeBoxImg.DOFade(1, dur).SetEase(Ease.Linear);
        dialogueText.DOFade(1, dur).SetEase(Ease.Linear);
        yield return tmp.WaitForCompletion();
    }
    /// <summary>
    /// The box is left active at zero alpha. DoDialogue decides whether to fade in again from
    /// isDialogueBoxOn, not from the object's active state.
    /// </summary>
    public IEnumerator DialougeBoxFadeOut(float dur = 0.3f)
    {
        isDialogueBoxOn = false;

        Tween tmp =
        dialougeBoxImg.DOFade(0, dur).SetEase(Ease.Linear);
        dialogueText.DOFade(0, dur).SetEase(Ease.Linear);
        yield return tmp.WaitForCompletion();
    }

    public IEnumerator BossImgFadeIn(float dur = 0.3f)
    {
        isBossImgOn = true;
        BossImg.gameObject.SetActive(true);
        BossImg.SetAlpha(0);

        Tween tmp =
            BossImg.DOFade(1, dur).SetEase(Ease.Linear);
        yield return tmp.WaitForCompletion();
    }
    public IEnumerator BossImgFadeOut(float dur = 0.3f)
    {
        isBossImgOn = false;

        Tween tmp =
            BossImg.DOFade(0, dur).SetEase(Ease.Linear);
        yield return tmp.WaitForCompletion();
        // If BossImgFadeIn ran during the fade, the flag is set again and the image stays active.
        if (!isBossImgOn)
        {
            BossImg.gameObject.SetActive(false);
        }
    }
    public IEnumerator BackGroundFadeIn(float dur = 0.3f)
    {
        // The background fades only to half alpha, so it dims the view behind the dialogue.
        Tween tmp = DialogueButtonImg.DOFade(0.5f, dur).SetEase(Ease.Linear);

        yield return tmp.WaitForCompletion();
    }

    public IEnumerator BackGroundFadeOut(float dur = 0.3f)
    {
        Tween tmp = DialogueButtonImg.DOFade(0, dur).SetEase(Ease.Linear);
        yield return tmp.WaitForCompletion();
    }
    public IEnumerator DoDialogue(string TextValue, bool CloseAfterTalk = false)
    {
        if (!isDialogueBoxOn)
        {
            gameObject.SetActive(true);
            StartCoroutine(DialougeBoxFadeIn());
            StartCoroutine(BackGroundFadeIn());
            // All three fades last 0.3 seconds, so waiting on the boss image covers the other two.
            yield return StartCoroutine(BossImgFadeIn());
        }


        dialogueText.text = string.Empty;
        bossAnim.Play("Speak");
        int lastLength = 0;
        // DOText is speed based here, so 16 means characters per second rather than total seconds.
        // A 32-character line takes about two seconds.
        Tween tmp =
            dialogueText.DOText(TextValue, 16).SetSpeedBased().SetEase(Ease.Linear).OnUpdate(() =>
        {
            // lastLength holds the last seen length, so the sound plays once per new character
            // rather than every frame. Spaces and line breaks stay silent.
            if (lastLength != dialogueText.text.Length)
            {
                lastLength = dialogueText.text.Length;
                if (dialogueText.text[dialogueText.text.Length - 1] != blank
                && dialogueText.text[dialogueText.text.Length - 1] != lb)
                {
                    SoundManager.GetInstance.comaTalkSound.Play();
                }
            }
        });

        while (tmp.IsPlaying() && !ButtonClicked)
        {
            yield return null;
        }
        // This first tap only skips the typing. It is cleared so the wait below needs a new tap.
        if (ButtonClicked)
        {
            ButtonClicked = false;
            
        }
        // Complete jumps the text to its full value, whether typing finished or was skipped.
        tmp.Complete();
        
        bossAnim.Play("Idle");

        while (!ButtonClicked)
        {
            yield return null;
        }

        ButtonClicked = false;

        if (CloseAfterTalk)
        {
            StartCoroutine(BossImgFadeOut());
            StartCoroutine(DialougeBoxFadeOut());
            yield return StartCoroutine(BackGroundFadeOut());
            gameObject.SetActive(false);
        }
    }

    public IEnumerator BossMoveAnimation()
    {
        // The boss turns around halfway through this 0.5-second slide, by rotating 180 degrees
        // about the y axis.
        BossTrf.DOAnchorPosX(-245, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.25f);
        BossTrf.localEulerAngles = Vector3.up * 180;
        yield return new WaitForSeconds(0.25f);

        StartCoroutine(DialougeBoxFadeOut(1f));
        StartCoroutine(BackGroundFadeOut(1f));
        BossTrf.DOAnchorPos(new Vector3(-506, 970f), 1).SetEase(Ease.Linear);
        yield return BossTrf.DOSizeDelta(new Vector3(230, 268), 1).SetEase(Ease.Linear).WaitForCompletion();



        // The large image is hidden and miniBoss takes its place once the shrink ends.
        miniBoss.SetActive(true);
        BossTrf.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
    private Vector3 hideBossPosi = new Vector3(1054.5f, -318f, 0);
    private Vector3 originBossPosi = new Vector3(245f, -318f, 0);
    public void MoveBossImg(Vector3 TargetPosition = default, float dur = 1)
    {
        // An omitted target defaults to Vector3.zero, so zero means the off-screen hide position.
        // Because of this, an exact zero target cannot be passed.
        if (TargetPosition == Vector3.zero)
        {
            TargetPosition = hideBossPosi;
        }

        BossTrf.DOAnchorPos(TargetPosition, dur).SetEase(Ease.Linear);
    }
    public void returnBossImg(float dur = 1)
    {
        BossTrf.DOAnchorPos(originBossPosi, dur).SetEase(Ease.Linear);
    }
}
