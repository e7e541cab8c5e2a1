/*
 * Plays the victory screen after a won battle and handles its buttons. WinPanelOn resets and
 * tweens the title, frames and buttons, sets the reward texts from the current stage's reward
 * money and arms the rewarded video button. The video's completion callback grants the reward
 * once, because it disables the button first. winPanelActive makes the base room and next stage
 * buttons act only once per opening.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WinPanel : MonoBehaviour
{
    public Image Background;
    public Image VictoryText;
    public RectTransform VictoryTrf;
    public RectTransform BottomButtonsTrf;
    public Text rewardMoneyText;
    public Text rewardMoneyX2Text;
    public Text diamondText;
    private float moveTime = 0.5f;
    private float FadeTime = 0.5f;
    /// <summary>
    /// Set by WinPanelOn and cleared by the first navigation click.
    /// </summary>
    private bool winPanelActive;
    public RectTransform GoldFrame;
    public RectTransform DiamondFrame;
    /// <summary>
    /// Amount shown on the video reward button: eight times the stage reward money.
    /// </summary>
    private int rewardValue;
    /// <summary>
    /// True while the video reward can still be claimed.
    /// </summary>
    private bool rewardActive;
    public RectTransform RewardButtonTrf;
    public Image img1;
    public Image adImg;
    public CanvasGroup myCg;
    public DOTweenAnimation dOTweenAnimation;
    public WorldMap2 worldMap;

    public void WinPanelOn()
    {
        this.gameObject.SetActive(true);

        Singleton<SoundManager>.GetInstance.BGMChange(Singleton<SoundManager>.GetInstance.ClearBGMClip);
        ActiveRewardButton();
        winPanelActive = true;
        BottomButtonsTrf.gameObject.SetActive(false);
        Singleton<GlobalUIManager>.GetInstance.UpPanelDown();
        Singleton<GlobalUIManager>.GetInstance.battleGage.BattleGageDown();
        // The title starts transparent at five times its size, then fades in and shrinks to normal
        // over FadeTime.
        Color tmp = Color.white;
        tmp.a = 0;
        VictoryText.color = tmp;
        VictoryTrf.localScale = Vector2.one * 5;

        rewardMoneyText.text = "+" + Singleton<BattleManager>.GetInstance.TargetEarth.GetStageMonstersInformation(Singleton<BattleManager>.GetInstance.nowPhase).RewardMoney.ToUnitString();
        // Example: a stage reward of 100 shows +100 and sets rewardValue to 800 for the video
        // button.
        rewardValue = Singleton<BattleManager>.GetInstance.TargetEarth.GetStageMonstersInformation(Singleton<BattleManager>.GetInstance.nowPhase).RewardMoney * 8;
        rewardMoneyX2Text.text = "+" + rewardValue.ToUnitString();
        diamondText.text = "5";
        // The reward button waits off-screen to the left until the title tween finishes.
        RewardButtonTrf.anchoredPosition = new Vector2(-1242, -634);
        VictoryText.DOFade(1, FadeTime).SetEase(Ease.InQuad);
        VictoryTrf.DOScale(1, FadeTime).SetEase(Ease.InQuad).OnComplete(() =>
       {
           BottomButtonsTrf.gameObject.SetActive(true);
           BottomButtonsTrf.anchoredPosition = Vector2.up * -800;
           BottomButtonsTrf.DOAnchorPosY(0, 0.5f);
           // During the tutorial the reward button stays off-screen.
           if (!Singleton<GameManager>.GetInstance.TutorialManager.isTutorialModeOn)
               RewardButtonTrf.DOAnchorPosX(0, 0.5f);
       });

        // Both frames start 500 units to the right and slide in, the diamond frame 0.15 seconds
        // after the gold frame.
        GoldFrame.anchoredPosition = new Vector2(500, -16);
        DiamondFrame.anchoredPosition = new Vector2(500, -167);

        GoldFrame.DOAnchorPosX(0, 0.3f);
        DiamondFrame.DOAnchorPosX(0, 0.3f).SetDelay(0.15f);
    }

    /// <summary>
    /// Full alpha and a running button animation mark the reward as claimable.
    /// </summary>
    private void ActiveRewardButton()
    {
        rewardActive = true;
        img1.SetAlpha(0.8f);
        adImg.SetAlpha(1);
        myCg.alpha = 1;
        dOTweenAnimation.DOPlay();
    }

    /// <summary>
    /// Dims the button to 0.3 alpha and pauses its animation.
    /// </summary>
    private void DisableRewardButton()
    {
        rewardActive = false;
        dOTweenAnimation.DOPause();
        img1.SetAlpha(0.3f);
        adImg.SetAlpha(0.3f);
        myCg.alpha = 0.3f;
    }

    public void ClickRewardButton()
    {
        // Clicks after the reward is claimed do nothing; the reward is granted only from the
        // video's completion callback.
        if (rewardActive)
        {
            MopubCommunicator.Instance.loadVideo();
            MopubCommunicator.Instance.showVideo(() =>
            {
                GetReward();
            });
        }
    }

    private void GetReward()
    {
        // Disabling first stops another click from starting a second video for this win.
        DisableRewardButton();
        Singleton<PoolingManager>.GetInstance.coinParticlePoolManager.CoinsJump(RewardButtonTrf, rewardValue, 14);
        Singleton<PoolingManager>.GetInstance.diaomndParticlePoolManager.DiaMondsJump(RewardButtonTrf.position, 10);
        Singleton<SoundManager>.GetInstance.getCoinsSound.Play();
    }

    public void GoBaseRoom()
    {
        // Only the first navigation click after WinPanelOn acts; later clicks fall through.
        if (winPanelActive)
        {
            winPanelActive = false;
            Singleton<BattleManager>.GetInstance.SetOffFrontFollow();
            Singleton<GameManager>.GetInstance.GoBaseRoomAnimation(true);
        }
    }

    public void GoNextStage()
    {
        if (winPanelActive)
        {
            // The room state is set to BaseRoom before the next room animation starts.
            Singleton<GameManager>.GetInstance.nowRoomState = RoomState.BaseRoom;
            winPanelActive = false;
            Singleton<BattleManager>.GetInstance.SetOffFrontFollow();
            Singleton<GameManager>.GetInstance.GoNextRoomAnimation();
        }
    }
}
