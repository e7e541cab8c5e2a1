/*
 * Defeat panel: it drops in, shakes the camera and fades in. If a revive was already used, it
 * leaves at once; otherwise a five-second countdown gauge runs. Watching a video during the
 * countdown revives the hero, while a countdown that runs out returns to the base room through
 * OutOfGame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LosePanel : MonoBehaviour {
	public GameObject noThanksText;
	public RectTransform myTrf;
	public Animator animator;
	public RectTransform ContinueGageTrf;
	public Image BackGroundImage, ContinueGageImage, ContineButtonImage, ADImage;
	public bool isContinueOn;
	Tween iComeBack;
    public Button continueButton;
    public Button noThanksButton;
	public AudioClip jjaeGgakClip;
    public OneShotSound endSound, koongSound;
    public AudioSourcePool ticTokSound;
    public Image FadeCutton;
    public Text NoTanksText;
    public float StartY = 1248f;
    public float EndY = 320f;
    float FadeTime = 0.5f;
	public void LoseAnimation () {

        continueButton.enabled = true;
        noThanksButton.enabled = true;

		Singleton<SoundManager>.GetInstance.BGMAudioSource.volume = 0.3f;
		gameObject.SetActive (true);

        // The tutorial counts as having used the revive, so no continue offer appears.
        if (Singleton<GameManager>.GetInstance.TutorialManager.isTutorialModeOn) { 
            Singleton<BattleManager>.GetInstance.isReviveUse = true;
        }

		if (Singleton<BattleManager>.GetInstance.isReviveUse == true) {
            ContinueGageTrf.gameObject.SetActive(false);
            ContineButtonImage.gameObject.SetActive(false);
            noThanksText.gameObject.SetActive(false);
		} else {
            ContinueGageTrf.gameObject.SetActive(true);
            ContineButtonImage.gameObject.SetActive(true);
            noThanksText.gameObject.SetActive(true);
        }
		// Kills any countdown left from an earlier defeat so it cannot end this game.
		if (iComeBack != null) {
			iComeBack.Kill ();
		}
		isContinueOn = true;
		// Starts at StartY (1248 by default) and falls to EndY (320) in 0.5 seconds.
		myTrf.anchoredPosition = Vector2.up * StartY;
		ContinueGageTrf.localScale = Vector2.one;
		BackGroundImage.color = Color.black;
		BackGroundImage.color = GetColorAlpha0(BackGroundImage.color);
		ContinueGageImage.color = GetColorAlpha0(ContinueGageImage.color);
		ContineButtonImage.color = GetColorAlpha0(ContineButtonImage.color);
		NoTanksText.color = GetColorAlpha0(NoTanksText.color);
		ADImage.SetAlpha (0);
		myTrf.DOAnchorPosY (EndY, 0.5f).SetEase (Ease.InQuad).OnComplete (
			() => {
                koongSound.Play();
				animator.Play ("LoseParticle");
				
				Camera.main.transform.DOShakePosition (0.5f,(0.5f), 60, 90);
				//콩 소리.
				BackGroundImage.DOFade (0.7f, FadeTime).SetEase (Ease.Linear);
				ContinueGageImage.DOFade (1, FadeTime).SetEase (Ease.Linear);
				ContineButtonImage.DOFade (1, FadeTime).SetEase (Ease.Linear);
				ADImage.DOFade (1, FadeTime).SetEase (Ease.Linear);
                // The tick sound source is popped here; DisableObject releases it in the
                // revive-used branch and in DooContinue.
                ticTokSound = Singleton<SoundManager>.GetInstance.audioSourcePoolManager.PopObject ();
				NoTanksText.DOFade (1, FadeTime).SetEase (Ease.Linear).OnComplete (
					() => {
						if (Singleton<BattleManager>.GetInstance.isReviveUse == true) {
							ticTokSound.DisableObject ();
							OutOfGame ();
						} else {
							ticTokSound.LoopPlay (jjaeGgakClip, 5);
							// The gauge shrinks to zero width over 5 seconds; at zero, the end
							// sound plays and the game is left.
							iComeBack = ContinueGageTrf.DOScaleX (0, 5).SetEase (Ease.Linear).OnComplete (
								() => {
                                    endSound.Play();
									OutOfGame ();
								}
							);
						}
					}
				);
				//째깍 소리.
			}
		);
	}

	/// <summary>
	/// Works only while isContinueOn. The video callback runs DooContinue, and a timeScale of 0
	/// halts scaled-time tweens, such as the countdown, while the video shows.
	/// </summary>
	public void DoContiunue () {
		if (isContinueOn == true) {
            MySingleton<MopubCommunicator>.Instance.loadVideo();
            MySingleton<MopubCommunicator>.Instance.showVideo(new MopubCallback(() => {
                DooContinue();
            }));
            Time.timeScale = 0;
        }
	}

	private void DooContinue () {
		 noThanksButton.enabled = false;
		 Singleton<SoundManager>.GetInstance.healSound.Play();
		 Singleton<SoundManager>.GetInstance.BGMAudioSource.volume = 1;
        // Cleared first so a second continue cannot start; the countdown is killed so its
        // completion cannot call OutOfGame after the revive.
        isContinueOn = false;
        ticTokSound.DisableObject ();
        iComeBack.Kill ();
        // A white cover fades out over 1 second and then hides itself.
        FadeCutton.gameObject.SetActive (true);
        FadeCutton.color = Color.white;
        FadeCutton.DOFade (0, 1).SetEase (Ease.InQuad).OnComplete (
            () => {
                FadeCutton.gameObject.SetActive (false);
            }
        );
        gameObject.SetActive (false);

        Singleton<BattleManager>.GetInstance.ReviveHero ();
	}

	public void OutOfGame () {
        continueButton.enabled = false;
        Singleton<SoundManager>.GetInstance.BGMAudioSource.volume = 1;
		if (iComeBack != null) {
			iComeBack.Kill ();
		}
		Singleton<GameManager>.GetInstance.GoBaseRoomAnimation (false);
	}
	/// <summary>
	/// Color is a struct, so only the returned copy changes.
	/// </summary>
	public Color GetColorAlpha0 (Color targetColor) {
		targetColor.a = 0;
		return targetColor;
	}
}
