/*
 * Plays a one-time story intro. It hides the base view by moving the camera away and disabling the
 * listed canvases, then fades narration lines in and out while panning the camera and fading the
 * music. It then shows a warp effect and a logo, and returns to the base view behind the game
 * manager's door animation. OpeningStart drives the whole sequence and must run as a coroutine,
 * and it waits on TextFadeInOut for each narration line.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OnceOpening : MonoBehaviour
{
	public Canvas[] hideCanvases;

	public Transform CamTrf;

	public Image image;

	public GameObject HeroObj;

	public Animator goWarpAnim;

	public Animator alienAnim;

	public Animator RetroHeroLogoAnim;

	public GameObject OnceIntroObj;

	public OneShotSound logoSound;

	public RectTransform FadeCuttonTrf;

	public Text narationText;

	private void HideBaseContents()
	{
		// An x offset of 1000 points the camera at the separate intro area, and AppearBaseContents
		// puts it back at the origin.
		CamTrf.position = new Vector3(1000f, 0f, -10f);
		for (int i = 0; i < hideCanvases.Length; i++)
		{
			hideCanvases[i].enabled = false;
		}
	}

	private void AppearBaseContents()
	{
		CamTrf.position = new Vector3(0f, 0f, -10f);
		for (int i = 0; i < hideCanvases.Length; i++)
		{
			hideCanvases[i].enabled = true;
		}
	}

	public IEnumerator OpeningStart()
	{
		// The object is activated first because the nested StartCoroutine calls need an active
		// object.
		base.gameObject.SetActive(true);
		Singleton<SoundManager>.GetInstance.BGMChange(Singleton<SoundManager>.GetInstance.TutoBGMClip);
		HideBaseContents();
		alienAnim.speed = 1.5f;
		yield return StartCoroutine(TextFadeInOut("20XX년 지구는 의문의 괴물들에게\n습격을 당한다."));
		yield return StartCoroutine(TextFadeInOut("인간의 무기가 통하지 않는 괴물들은\n순식간에 지구를 정복한다"));
		// Each narration line takes 4 s (0.5 in, 3 hold, 0.5 out), so this 12 s pan and the music
		// fade (6 s delay plus 6 s) both finish with the third line below.
		CamTrf.DOMove(new Vector3(1000f, 54f, -10f), 12f).SetEase(Ease.Linear);
		Singleton<SoundManager>.GetInstance.BGMAudioSource.DOFade(0f, 6f).SetEase(Ease.Linear).SetDelay(6f);
		yield return StartCoroutine(TextFadeInOut("살아남은 인간들은\n몇 년간의 연구와 훈련 끝에"));
		yield return StartCoroutine(TextFadeInOut("괴물에게 맞설 힘을 가진\n초능력자들을 만들어낸다."));
		yield return StartCoroutine(TextFadeInOut("그들은 히어로라 불린다."));
		image.DOFade(0f, 1f).SetEase(Ease.Linear);
		yield return new WaitForSeconds(2f);
		HeroObj.SetActive(false);
		goWarpAnim.gameObject.SetActive(true);
		Singleton<SoundManager>.GetInstance.tempSound.Play();
		goWarpAnim.Play("GoWarp");
		yield return new WaitForSeconds(1f);
		logoSound.Play();
		RetroHeroLogoAnim.gameObject.SetActive(true);
		yield return new WaitForSeconds(2f);
		// The base view comes back only after the door has had 2 s to close, so the swap stays
		// hidden.
		Singleton<GameManager>.GetInstance.doorPanel.DoorCloseAnimation();
		yield return new WaitForSeconds(2f);
		AppearBaseContents();
		Singleton<GameManager>.GetInstance.doorPanel.DoorOpenAnimation();
		// The logo moves up 1169 units from where it is, and the intro objects are switched off
		// once that move completes.
		yield return RetroHeroLogoAnim.GetComponent<RectTransform>().DOAnchorPosY(1169f, 0.3f).SetRelative().SetEase(Ease.OutQuad)
			.WaitForCompletion();
		OnceIntroObj.SetActive(false);
		RetroHeroLogoAnim.gameObject.SetActive(false);
	}

	private IEnumerator TextFadeInOut(string TextValue)
	{
		narationText.SetAlpha(0f);
		narationText.text = TextValue;
		yield return narationText.DOFade(1f, 0.5f).SetEase(Ease.Linear).WaitForCompletion();
		yield return new WaitForSeconds(3f);
		yield return narationText.DOFade(0f, 0.5f).SetEase(Ease.Linear).WaitForCompletion();
	}
}
