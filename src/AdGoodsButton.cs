/*
 * Grants a shop item after a rewarded video, then locks the button for a cooldown. The BoolSaver
 * isActive holds whether it is available. After a reward the time is saved through
 * realTimeChecker, and Update counts down targetTime seconds from then, showing what remains on a
 * cover before it re-enables the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdGoodsButton : MonoBehaviour
{
	public ShopPanel shopPanel;
	public GoodsInformation goodsInformation;
	public RealTimeChecker realTimeChecker;
	public BoolSaver isActive;
	public GameObject timerCoverObj;
	public Text timerCoverText;

	public Button myButton;
	public Text[] texts;
	public Image[] images;
	public Image image;

	public int targetTime = 15;

	public void GetGoods()
	{
		MySingleton<MopubCommunicator>.Instance.loadVideo();
		// The reward, the lock and the saved time happen only inside the callback passed to
		// showVideo.
		MySingleton<MopubCommunicator>.Instance.showVideo(()=>
		{
			GlobalUIManager.GetInstance.shopItemGetPanel.ShopItemListAnimCall(goodsInformation);
			SetDisactive();
			realTimeChecker.NowTimeSave();
			isActive.SetValue(false);	
		});
	}

	private void Start()
	{
		CachingImgs();
		
		if (isActive.GetValue())
		{
			SetActive();
		}
		else
		{
			SetDisactive();
		}
	}
	
	private void Update()
	{
		if (isActive.GetValue())
		{
			return;
		}

		// Seconds left. With targetTime 15 and 4.2 s passed, 10.8 is shown; once more than 15 s
		// have passed the value turns negative and the button re-enables.
		var targetTimeSpan = (float) (targetTime - realTimeChecker.GetPassedTime().TotalSeconds);

		if (targetTimeSpan < 0)
		{
			SetActive();
			isActive.SetValue(true);
		}
		else
		{
			timerCoverText.text = RealTimeChecker.GetTimerStringSeconds(targetTimeSpan);
		}
	}

	/// <summary>
	/// Must run before SetActive or SetDisactive, which loop over these arrays; Start calls it
	/// first.
	/// </summary>
	private void CachingImgs()
	{
		texts = GetComponentsInChildren<Text>();
		
		images = GetComponentsInChildren<Image>();
	}

	public void SetActive()
	{
		myButton.enabled = true;

		timerCoverObj.SetActive(false);

		var tmpCnt = texts.Length;
		
		for (int i = 0; i < tmpCnt; i++)
		{
			if (texts[i] != timerCoverText)
			{
				texts[i].SetAlpha(1);
			}
		}

		tmpCnt = images.Length;
		
		for (int i = 0; i < tmpCnt; i++)
		{
			images[i].SetAlpha(1);
		}
		
		image.SetAlpha(1);
	}
	
	public void SetDisactive()
	{
		myButton.enabled = false;

		timerCoverObj.SetActive(true);

		var tmpCnt = texts.Length;
		
		for (int i = 0; i < tmpCnt; i++)
		{
			// The timer text is left at full alpha so the countdown stays readable while
			// everything else dims to 0.3.
			if (texts[i] != timerCoverText)
			{
				texts[i].SetAlpha(0.3f);
			}
		}
		
		tmpCnt = images.Length;
		
		for (int i = 0; i < tmpCnt; i++)
		{
			images[i].SetAlpha(0.3f);
		}
		
		image.SetAlpha(0.3f);
	}
}
