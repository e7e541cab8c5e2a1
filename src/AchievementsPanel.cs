/*
 * Drives an achievements window. AchievementInformation keeps one achievement's phase, progress
 * count and clear flag, reads each one lazily from ObscuredPrefs under a key built from KeyName,
 * and writes every change straight back. AchievementsSlot wraps one information object in UI,
 * passes events to it through its Tracking methods and redraws the gauge, reward and medal in
 * Renewal. AchievementsPanel collects the switched-on slots into an active list and sorts them so
 * unfinished, most-progressed slots come first. On opening it animates the window and turns the
 * slots on two per frame. Several [Button] methods are inspector tools that build or repair slot
 * objects in the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class AchievementsPanel : MonoBehaviour
{
	/// <summary>
	/// Set on open and cleared on close; the close tween's callback reads it, so reopening during
	/// the shrink keeps the window up.
	/// </summary>
	private bool isOn;
	public RectTransform WindowTrf;
	public GameObject myObj;
	public Image BackgroundImg;


	public List<AchievementsSlot> allAchievementsSlotList;

	/// <summary>
	/// Slots shown in the window, in display order after SortingSlots; built by InitActiveSlots and
	/// extended by hero-level slots when they first report.
	/// </summary>
	private List<AchievementsSlot> ActiveAchievementsSlotList;

	/// <summary>
	/// True while ActiveSlowly is still stepping through slots, so DisActive knows whether to stop
	/// it.
	/// </summary>
	private bool isRunning;

	private Coroutine activeSlowlyCor;

	[FoldoutGroup("AchievementsSlots")] public AchievementsSlot[] achievementsSlots;
	[FoldoutGroup("AchievementsSlots")] public AchievementsSlot goAchievementSlot;	
	[FoldoutGroup("AchievementsSlots")] public AchievementsSlot hospitalFeverAchievementSlot;
	[FoldoutGroup("AchievementsSlots")] public AchievementsSlot trainingFeverAchievementSlot;
	[FoldoutGroup("AchievementsSlots")] public AchievementsSlot minningFeverAchievementSlot;
	[FoldoutGroup("AchievementsSlots")] public AchievementsSlot[] EntryAchievementsSlots;
	[FoldoutGroup("AchievementsSlots")] public AchievementsSlot[] HealMalpoongSlots;
	[FoldoutGroup("AchievementsSlots")] public AchievementsSlot[] TrainingMalpoongSlots;
	[FoldoutGroup("AchievementsSlots")] public AchievementsSlot[] MinningMalpoongSlots;
	public AchievementsSlot[] heroAchievementSlots;

	[FoldoutGroup("MakeSlot")] public AchievementsSlot sampleSlot;
	[FoldoutGroup("MakeSlot")] public AchievementInformation[] achievementInformations;

	[FoldoutGroup("MakeSlot2")] public AchievementsSlot sample;

	[FoldoutGroup("MakeSlot2")] public RectTransform contentsRtrf;

	/// <summary>
	/// Seconds for the opening fade and scale; closing uses its own 0.15 s.
	/// </summary>
	private float loadTime = 0.2f;

	/// <summary>
	/// Rebuilds the active list from scratch with only the slots whose isOn is set; it must run
	/// before AddActiveSlots, SortingSlots or opening, since those use the list directly.
	/// </summary>
	public void InitActiveSlots()
	{
		var tmpCnt = allAchievementsSlotList.Count;

		ActiveAchievementsSlotList = new List<AchievementsSlot>();

		for (int i = 0; i < tmpCnt; i++)
		{
			if (allAchievementsSlotList[i].isOn)
			{
				ActiveAchievementsSlotList.Add(allAchievementsSlotList[i]);
			}
		}
		
	}

	/// <summary>
	/// Appends without a duplicate check; TrackingHeroLevel calls this only on a slot's first
	/// report.
	/// </summary>
	public void AddActiveSlots(AchievementsSlot target)
	{
		ActiveAchievementsSlotList.Add(target);
	}

	public void SortingSlots()
	{
		// Uses AchievementsSlot.CompareTo: uncleared before cleared, then higher progress ratio
		// first.
		ActiveAchievementsSlotList.Sort();

		var tmpCnt = ActiveAchievementsSlotList.Count;
		
		for (int i = 0; i < tmpCnt; i++)
		{
			// Sibling index decides layout order, so list order becomes on-screen order; myTrf
			// must already be cached.
			ActiveAchievementsSlotList[i].myTrf.SetSiblingIndex(i);
		}
	}

	/// <summary>
	/// Inspector tool that stores each slot's RectTransform in myTrf, which SortingSlots relies on.
	/// </summary>
	[Button]
	private void CachingTrf()
	{
		var tmpCnt = allAchievementsSlotList.Count;

		for (int i = 0; i < tmpCnt; i++)
		{
			allAchievementsSlotList[i].myTrf = allAchievementsSlotList[i].GetComponent<RectTransform>();
		}
	}

	public void AchievementsPanelOn()
	{
		// Opening is refused while the stage map is open or the game is in a battle room.
		if (GlobalUIManager.GetInstance.stageSelectMap.isOn)
		{
			return;
		}
		
		if (GameManager.GetInstance.nowRoomState == RoomState.BattleRoom)
		{
			return;
		}
		
		// Sorting before the slots are revealed makes the order reflect the latest progress.
		SortingSlots();
		
		SoundManager.GetInstance.btnClick.Play();
		
		isOn = true;
		myObj.gameObject.SetActive(true);

		// Alpha and scale are reset first so each opening tweens from transparent and half size,
		// whatever a closing tween left behind.
		BackgroundImg.SetAlpha(0);

		BackgroundImg.DOFade(0.6f, loadTime);

		WindowTrf.localScale = Vector3.one * 0.5f;

		WindowTrf.DOScale(1, loadTime);
		
		// Content is put back near its start position each time the window opens.
		contentsRtrf.anchoredPosition = Vector2.left * 0.1f;
		
		// The handle is kept so DisActive can stop the reveal if the window closes early.
		activeSlowlyCor = StartCoroutine(ActiveSlowly());
	}

	/// <summary>
	/// Turns slots on two per frame to spread the cost; with five slots, the first frame enables
	/// indexes 0 and 1, the second 2 and 3, the third 4.
	/// </summary>
	private IEnumerator ActiveSlowly()
	{
		isRunning = true;
		
		var slotsPerFrame = 2;
		
		var tmpCnt = ActiveAchievementsSlotList.Count;
		
		for (int i = 0; i < tmpCnt; i++)
		{
			ActiveAchievementsSlotList[i].myObj.SetActive(true);
			
			// (i + 1) % 2 is zero after every second slot, so the yield comes after each pair.
			if((i + 1) % slotsPerFrame == 0)
			{
				yield return null;
			}
		}

		isRunning = false;
		yield break;
	}

	/// <summary>
	/// Stops a reveal still in progress and hides every active slot, so the next opening starts
	/// with them hidden again.
	/// </summary>
	private void DisActive()
	{
		if (isRunning)
		{
			StopCoroutine(activeSlowlyCor);
		}
		
		var tmpCnt = ActiveAchievementsSlotList.Count;

		for (int i = 0; i < tmpCnt; i++)
		{
			ActiveAchievementsSlotList[i].myObj.SetActive(false);
		}
	}

	public void AchievementsPanelOff()
	{
		isOn = false;
		SoundManager.GetInstance.btnClick.Play();

		BackgroundImg.DOFade(0, 0.15f).SetEase(Ease.InQuad);

		// The object is hidden only if the panel was not reopened during the 0.15 s shrink,
		// checked through isOn.
		WindowTrf.DOScale(Vector2.one * 0.5f, 0.15f).OnComplete(()=>
		{
			if (isOn == false)
			{
				myObj.SetActive(false);
				
				DisActive();
			}
		}).SetEase(Ease.InQuad);
	}
	
	/// <summary>
	/// Forwards a hero event to each entry slot; the three methods below do the same for their own
	/// slot groups.
	/// </summary>
	public void EntryAchievementsInvoke(HeroData heroData)
	{
		var tmpCnt = EntryAchievementsSlots.Length;

		for(int i = 0; i < tmpCnt; i++)
		{
			EntryAchievementsSlots[i].TrackingWithHeroData(heroData);
		}
	}
	
	public void HealMalpoongInvoke(HeroData heroData)
	{
		var tmpCnt = HealMalpoongSlots.Length;

		for(int i = 0; i < tmpCnt; i++)
		{
			HealMalpoongSlots[i].TrackingWithHeroData(heroData);
		}
	}
	
	public void TrainingMalpoongInvoke(HeroData heroData)
	{
		var tmpCnt = TrainingMalpoongSlots.Length;

		for(int i = 0; i < tmpCnt; i++)
		{
			TrainingMalpoongSlots[i].TrackingWithHeroData(heroData);
		}
	}
	
	public void MinningMalpoongInvoke(HeroData heroData)
	{
		var tmpCnt = MinningMalpoongSlots.Length;

		for(int i = 0; i < tmpCnt; i++)
		{
			MinningMalpoongSlots[i].TrackingWithHeroData(heroData);
		}
	}

	/// <summary>
	/// Inspector tool that destroys the current slot objects at once. It then clones sampleSlot
	/// under its own parent once per entry in achievementInformations, assigns that entry and names
	/// the object "[slot]" plus its KeyName. Every existing entry in achievementsSlots must be
	/// non-null.
	/// </summary>
	[FoldoutGroup("MakeSlot")]
	[Button]
	public void MakeSlots()
	{
		var tmpCnt = achievementsSlots.Length;

		for (int i = 0; i < tmpCnt; i++)
		{
			DestroyImmediate(achievementsSlots[i].gameObject);
		}
		
		achievementsSlots = new AchievementsSlot[achievementInformations.Length];

		tmpCnt = achievementsSlots.Length;
		
		for (int i = 0; i < tmpCnt; i++)
		{
			AchievementsSlot tmpSlot =
				Instantiate(sampleSlot, sampleSlot.transform.parent);

			achievementsSlots[i] = tmpSlot;

			tmpSlot.achievementInformation = achievementInformations[i];

			tmpSlot.name = "[slot]"+ achievementInformations[i].KeyName;
			tmpSlot.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Inspector tool giving each slot's name text font size 60 at anchored position (255, 64).
	/// </summary>
	[Button]
	public void KeySetting()
	{
		var tmpCnt = achievementsSlots.Length;

		for (int i = 0; i < tmpCnt; i++)
		{
			achievementsSlots[i].AchievementNameChanger.myText.fontSize = 60;

			achievementsSlots[i].AchievementNameChanger.GetComponent<RectTransform>().anchoredPosition =
				new Vector3(255, 64);
		}
	}

	/// <summary>
	/// Inspector tool that rebuilds one hero-level slot per entry in HeroDataDictionary. Null
	/// entries are skipped when destroying. Index 0 stays null because creation starts at 1; with 4
	/// entries, slots 1 to 3 get keys "1.LevelAchievement" to "3.LevelAchievement".
	/// </summary>
	[FoldoutGroup("MakeSlot2")]
	[Button]
	private void MakeCharButton()
	{
		var tmpCnt = heroAchievementSlots.Length;
		
		for (int i = 0; i < tmpCnt; i++)
		{
			if (heroAchievementSlots[i] != null)
			{
				DestroyImmediate(heroAchievementSlots[i].gameObject);
			}
		}
		
		heroAchievementSlots = new AchievementsSlot[DataDictionary.GetInstance.HeroDataDictionary.Length];

		tmpCnt = heroAchievementSlots.Length;
		
		for (var i = 1; i < tmpCnt; i++)
		{
			heroAchievementSlots[i] =
				Instantiate(sample, contentsRtrf);

			heroAchievementSlots[i].name = "[slot]" + i;

			heroAchievementSlots[i].achievementInformation.KeyName = (i + ".LevelAchievement");
		}
	}

	/// <summary>
	/// Finds the gold and diamond icons under each reward button through MoneyPanel/Centerer. Hero
	/// slots start at index 1 to match MakeCharButton leaving index 0 empty.
	/// </summary>
	[Button]
	private void CachingImage()
	{
		var tmpCnt = achievementsSlots.Length;

		for (int i = 0; i < tmpCnt; i++)
		{
			achievementsSlots[i].AchievementRewardIcon =
				achievementsSlots[i].RewardButton.transform.Find("MoneyPanel").Find("Centerer").Find("GoldIcon")
					.GetComponent<Image>();

			achievementsSlots[i].AchievementRewardIconDia =
				achievementsSlots[i].RewardButton.transform.Find("MoneyPanel").Find("Centerer").Find("DiaIcon")
					.GetComponent<Image>();
		}

		tmpCnt = heroAchievementSlots.Length;
		for (var i = 1; i < tmpCnt; i++)
		{
			heroAchievementSlots[i].AchievementRewardIcon =
				heroAchievementSlots[i].RewardButton.transform.Find("MoneyPanel").Find("Centerer").Find("GoldIcon")
					.GetComponent<Image>();

			heroAchievementSlots[i].AchievementRewardIconDia =
				heroAchievementSlots[i].RewardButton.transform.Find("MoneyPanel").Find("Centerer").Find("DiaIcon")
					.GetComponent<Image>();
			
		}
	}

	/// <summary>
	/// Inspector tool resetting each slot's hierarchy: every transform named ClearImage is hidden
	/// and every other one, the slot itself included, is shown.
	/// </summary>
	[Button]
	private void KidChange(){

		var tmpCnt = allAchievementsSlotList.Count;

		for(int i =0; i < tmpCnt; i++)
		{
			var children = allAchievementsSlotList[i].GetComponentsInChildren<Transform>(true);

			var tmpCnt2 = children.Length;

			for(int j = 0; j < tmpCnt2; j++)
			{
				if(children[j].name == "ClearImage")
				{
					children[j].gameObject.SetActive(false);
				}
				else
				{
					children[j].gameObject.SetActive(true);
				}
			}

			allAchievementsSlotList[i].gameObject.SetActive(true);
		}
	}
}

/// <summary>
/// Serialized data for one achievement. TargetCount and RewardValue are indexed by the current
/// phase, so RewardValue needs at least as many entries as TargetCount.
/// </summary>
[Serializable]
public class AchievementInformation
{
	public AchievementType achievementType;

	public RewardType rewardType;
	
	public string KeyName;

	[ShowIf("achievementType", AchievementType.Count)]
	public int[] TargetCount;
	
	public int[] RewardValue;
	
	/// <summary>
	/// -1 makes HeroDataChecker count every hero; any other value counts only heroes with that
	/// PowerStarCount.
	/// </summary>
	public int CheckerStarCount = -1;

	/// <summary>
	/// Each Init flag marks that its value has been loaded or set, so prefs are read at most once
	/// per value.
	/// </summary>
	private bool clearValueInit;
	private bool clearValue;
	
	private bool isPhaseValueInit;
	private int phaseValue;

	private bool isCountValueInit;
	private int countValue;

	/// <summary>
	/// Progress in the current phase. The count is not reset when the phase advances, so with
	/// TargetCount {5, 10, 20}, a count of 7 gives 1.4 in phase 0 and 0.7 in phase 1.
	/// </summary>
	public float GetRatio()
	{
		return (float)GetCountValue() / GetTargetCountValue();
	}

	/// <summary>
	/// Setting the flag stops a later GetClear from reloading over the new value; the phase stays
	/// at its last index.
	/// </summary>
	public void SetClear()
	{
		if (clearValueInit == false)
		{
			clearValueInit = true;
		}

		clearValue = true;
		
		ObscuredPrefs.SetBool(KeyName + ".isClear", true);
	}

	public bool GetClear()
	{
		if (clearValueInit == false)
		{
			clearValueInit = true;
			
			clearValue = ObscuredPrefs.GetBool(KeyName+ ".isClear");
		}
		
		return clearValue;
	}

	public int GetTargetCountValue()
	{
		return TargetCount[GetPhaseValue()];
	}

	public int GetNowRewardValue()
	{
		return RewardValue[GetPhaseValue()];
	}
	
	public int GetPhaseValue()
	{
		if (isPhaseValueInit == false)
		{
			isPhaseValueInit = true;
			phaseValue = ObscuredPrefs.GetInt(KeyName + ".NowPhase");
		}
		
		return  phaseValue;
	}

	/// <summary>
	/// On the last phase this clears the achievement instead of advancing. With three targets the
	/// phases run 0, 1, 2, and the call made at phase 2 sets the clear flag.
	/// </summary>
	public void AddPhase()
	{
		if (GetPhaseValue() + 1 == TargetCount.Length)
		{
			SetClear();
		}
		else
		{
			SetPhase(GetPhaseValue() + 1);
		}
	}

	public void SetPhase(int value)
	{
		if (isPhaseValueInit == false)
		{
			isPhaseValueInit = true;
		}

		phaseValue = value;
		
		ObscuredPrefs.SetInt(KeyName + ".NowPhase", value);
	}
	
	public int GetCountValue()
	{
		if (isCountValueInit == false)
		{
			isCountValueInit = true;
			countValue = ObscuredPrefs.GetInt(KeyName + ".NowCount");
		}
		
		return  countValue;
	}
	
	public void AddCount()
	{
		SetCount(GetCountValue() + 1);
	}
	
	
	/// <summary>
	/// Writes through to both the cache and prefs.
	/// </summary>
	public void SetCount(int value)
	{
		if (isCountValueInit == false)
		{
			isCountValueInit = true;
		}

		countValue = value;

		ObscuredPrefs.SetInt(KeyName + ".NowCount", value);
	}

	public void HeroDataChecker(HeroData tmpHeroData)
	{
		if (CheckerStarCount == -1)
		{
			AddCount();
			return;
		}

		if (tmpHeroData.GetMyBasicData().PowerStarCount == CheckerStarCount)
		{
			AddCount();
		}
	
	}

	public void DataChecker()
	{
		AddCount();
	}
}

/// <summary>
/// UI for one achievement; comparable so the panel can sort slots.
/// </summary>
public class AchievementsSlot : MonoBehaviour, IComparable<AchievementsSlot>
{
	public AchievementInformation achievementInformation;

	public LocaleTextChanger AchievementNameChanger, AchievementExplainChanger;

	public Text AchievementName;
	public Text AchievementExplain;
	
	public HorizontalLayoutGroup horizontalLayoutGroup;
	
	public GameObject GoldImg;
	public GameObject DiamondImg;
	
	public Image AchievementRewardIcon;
	public Image AchievementRewardIconDia;
	
	public Text AchievementRewardText;

	public GameObject ClearImage;

	public bool isOn;

	public GameObject myObj;

	public Button RewardButton;

	public Image ButtonImg;
	public Sprite EnableButtonImg;
	public Sprite DisableButtonImg;

	public bool isActive;

	public Image medalRen;

	public RectTransform myTrf;

	public RectTransform medalTrf;
	
	public Sprite[] medals;

	public RectTransform gageTrf;
	public Text gageText;
	
	/// <summary>
	/// Gauge width at full progress; the bar is this times the ratio wide, so a ratio of 0.5 gives
	/// about 219.23.
	/// </summary>
	private float FullValue = 438.46f;
	
	/// <summary>
	/// Ascending sort puts uncleared slots before cleared ones and, within each group, higher
	/// ratios first: returning 1 when the other slot's ratio is larger moves this slot after it.
	/// </summary>
	public int CompareTo(AchievementsSlot obj)
	{
		if (obj.achievementInformation.GetClear() && (achievementInformation.GetClear() == false))
		{
			return -1;
		}
		
		if (obj.achievementInformation.GetClear() == false && achievementInformation.GetClear())
		{
			return 1;
		}

		if (obj.achievementInformation.GetRatio() > achievementInformation.GetRatio())
		{
			return 1;
		}
		
		if (obj.achievementInformation.GetRatio() < achievementInformation.GetRatio())
		{
			return -1;
		}
		
		return 0;
	}
	
	private void OnEnable()
	{
		horizontalLayoutGroup.layoutRefreshNF();
	}

	/// <summary>
	/// isActive guards the global counter, so each slot adds one while claimable and takes it back
	/// only once.
	/// </summary>
	public void SetButtonEnable()
	{
		if (!isActive)
		{
			isActive = true;
			GlobalUIManager.GetInstance.plusEnable(1);
		}
		RewardButton.enabled = true;

		ButtonImg.sprite = EnableButtonImg;

		AchievementRewardText.SetAlpha(1);
		AchievementRewardIcon.SetAlpha(1);
		AchievementRewardIconDia.SetAlpha(1);
	}
	
	
	public void SetButtonDisable()
	{
		if (isActive)
		{
			isActive = false;
			GlobalUIManager.GetInstance.plusEnable(-1);
		}

		RewardButton.enabled = false;
		
		ButtonImg.sprite = DisableButtonImg;
		
		AchievementRewardText.SetAlpha(0.5f);
		AchievementRewardIcon.SetAlpha(0.5f);
		AchievementRewardIconDia.SetAlpha(0.5f);
	}

	public void TrackingWithHeroData(HeroData tmpHeroData)
	{
		achievementInformation.HeroDataChecker(tmpHeroData);
		Renewal();
	}

	/// <summary>
	/// On the first report the slot switches on, builds its texts from the hero's name and joins
	/// the panel's active list. Every call then sets the count to the hero's level rather than
	/// adding to it.
	/// </summary>
	public void TrackingHeroLevel(HeroData tmpHeroData)
	{
		if (!isOn)
		{
			isOn = true;
			AchievementNameChanger.myText.text = LocaleManager.GetInstance.GetValue("Text.Stronger")+LocaleManager.GetInstance.GetValue(tmpHeroData.GetMyBasicData().HeroNameKey);
			AchievementExplainChanger.myText.text = LocaleManager.GetInstance.GetValue(tmpHeroData.GetMyBasicData().HeroNameKey) + " " + LocaleManager.GetInstance.GetValue("Level");

			GameManager.GetInstance.achievementsPanel.AddActiveSlots(this);
		}

		achievementInformation.SetCount(tmpHeroData.Level);
		Renewal();
	}
	
	public void Tracking()
	{
		achievementInformation.DataChecker();
		Renewal();
	}

	/// <summary>
	/// The reward particles use the current phase's reward value, so they must spawn before the
	/// information advances the phase.
	/// </summary>
	public void AddPhase()
	{
		if (achievementInformation.rewardType == RewardType.Diamond)
		{
			PoolingManager.GetInstance.diaomndParticlePoolManager.DiaMondsJump2(medalTrf.transform.position, achievementInformation.GetNowRewardValue());
		}
		else
		{
			PoolingManager.GetInstance.coinParticlePoolManager.CoinsJump(medalTrf, achievementInformation.GetNowRewardValue(),
				21);
		}
		
		achievementInformation.AddPhase();
		
		Renewal(true);
	}

	/// <summary>
	/// Redraws the slot from stored state; ani animates the gauge and bounces the medal, which
	/// happens after a claim.
	/// </summary>
	public void Renewal(bool ani = false)
	{
		if (achievementInformation.GetClear())
		{
			SetButtonDisable();
			
			DiamondImg.SetActive(false);
			GoldImg.SetActive(false);

			AchievementRewardText.gameObject.SetActive(false);
			
			ClearImage.SetActive(true);
			
			gageText.text = achievementInformation.GetCountValue()+ " / "+ achievementInformation.GetTargetCountValue();
			// A cleared slot shows a full gauge whatever its ratio.
			gageTrf.sizeDelta = new Vector2(FullValue, 30);
		}
		else
		{
			if (achievementInformation.rewardType == RewardType.Diamond)
			{
				DiamondImg.SetActive(true);
				GoldImg.SetActive(false);
			}
			else
			{
				GoldImg.SetActive(true);
				DiamondImg.SetActive(false);
			}

			AchievementRewardText.text = achievementInformation.GetNowRewardValue().ToString();
			horizontalLayoutGroup.layoutRefreshNF();

			gageText.text = achievementInformation.GetCountValue()+ " / "+ achievementInformation.GetTargetCountValue();
			
			// A ratio of 1 or more means the phase target is met, so the reward becomes claimable.
			if (achievementInformation.GetRatio() >= 1)
			{
				gageTrf.sizeDelta = new Vector2(FullValue, 30);
				SetButtonEnable();
			}
			else
			{
				
				if (ani == false)
				{
					gageTrf.sizeDelta = new Vector2(FullValue * achievementInformation.GetRatio(), 30);
				}
				else
				{
					gageTrf.DOSizeDelta(new Vector2(FullValue * achievementInformation.GetRatio(), 30), 0.3f);
				}

				SetButtonDisable();
			}


		}
		
		// medals is indexed by phase, so it needs one sprite per phase.
		medalRen.sprite = medals[achievementInformation.GetPhaseValue()];

		if (ani)
		{
			medalTrf.localScale = Vector2.zero;
			medalTrf.DOScale(1, 0.5f).SetEase(Ease.OutBounce);
		}
		
	}
}
