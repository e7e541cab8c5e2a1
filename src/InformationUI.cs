/*
 * Shows one owned hero's details in a panel: name, level, stats, experience bar, skills, passives,
 * fight type, rune slots, stars and a pooled hero graphic. SetInformationUI fills every field from
 * the myHaveHeroes entry at a slot. It keeps that slot in targetNumber and its data in heroData,
 * which the close, send, rune and browse actions read later. Opening and closing animate the panel
 * between the hero's own spot and the screen, and the left and right buttons step through the
 * owned heroes with wrap-around.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;

public class InformationUI : MonoBehaviour {
	public LocaleTextChanger nameText;
	public Text lvText, HpText, DefText, AtkText, AttackSpeedText;
	public ExplainMalpoong skillViews;
	public ExplainMalpoong passiveViews;
	public RectTransform UnitInformationPanelTrf;

	/// <summary>
	/// Index into myHaveHeroes of the hero on display.
	/// </summary>
	int targetNumber = 0;
	public Image BackGroundImage;
	public HeroInformationGraphicPoolManager targetGrahicPoolManager;
	public HeroInformationGraphic targetGrahic;
	bool openedInTheRoom;
	/// <summary>
	/// Width of the experience bar when full; the bar's width is this times the hero's experience
	/// ratio.
	/// </summary>
	private float fullGage = 785;
	private HeroData heroData;

	public RectTransform GageContentsTrf;

	[FoldoutGroup ("RuneSlots")]	//코드에서 순서대로 활용됨
	public GameObject[] RuneMaskSlotObjs;
	[FoldoutGroup ("RuneSlots")]	//코드에서 순서대로 활용됨
	public Image[] SlotItemImages;
	[FoldoutGroup ("RuneSlots")]	//코드에서 순서대로 활용됨
	public GameObject[] StarObjs;
	public Image fightTypeImage;
	/// <summary>
	/// Opens the panel over 0.3 seconds: the backdrop fades from transparent black to 0.7 alpha
	/// while the panel grows from scale zero and moves. It starts at the hero's room object, at its
	/// shelter preview, or at the origin when the shelter is off; opened from the dictionary, it
	/// starts at the hero's dictionary slot.
	/// </summary>
	public void SetInformationUIwithDir (int slotNumber, bool inTheRoom = true) {
		Singleton<SoundManager>.GetInstance.btnClick.Play ();
		targetNumber = slotNumber;
		heroData = Singleton<DataManager>.GetInstance.myHaveHeroes[slotNumber];
		Color tmpCol = Color.black;
		tmpCol.a = 0;
		BackGroundImage.color = tmpCol;
		BackGroundImage.DOFade (0.7f, 0.3f);
		openedInTheRoom = inTheRoom;
		if (inTheRoom) {

			if (heroData.myState == HeroRoomState.InDictionary) {
				if (AreaManager.GetInstance.myShelter.isOn) {
					UnitInformationPanelTrf.position = AreaManager.GetInstance.myShelter.GetTargetPreview (slotNumber).myTrf.position;
				} else {
					UnitInformationPanelTrf.position = Vector3.zero;
				}

			} else {
				UnitInformationPanelTrf.position = heroData.myRoomHero.HeroTrf.position;
			}
			// In the room case the panel moves in world space to the main camera position passed
			// through GetV3Z0; the dictionary case tweens the anchored position to zero instead.
			UnitInformationPanelTrf.DOMove (Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position.GetV3Z0 (), 0.3f);
		} else {
			UnitInformationPanelTrf.position = Singleton<DataManager>.GetInstance.myDictionaryPanel.dictionarySlots[heroData.myUniqueHeroNumber].myTrf.position;
			UnitInformationPanelTrf.DOAnchorPos (Vector3.zero, 0.3f);
		}
		UnitInformationPanelTrf.localScale = Vector3.zero;
		UnitInformationPanelTrf.DOScale (Vector3.one, 0.3f);

		// Called last, so it activates the panel and fills the fields while the tweens above run.
		SetInformationUI (slotNumber);
	}
	/// <summary>
	/// Plays the opening in reverse: the backdrop fades from 0.7 to 0, and the panel shrinks and
	/// returns to the start point picked by openedInTheRoom. The object is deactivated only once
	/// the move completes.
	/// </summary>
	public void CloseInformationWithDir () {
		Singleton<SoundManager>.GetInstance.btnClick.Play ();
		// heroData is reloaded from targetNumber, so the return point belongs to the hero shown
		// now, even after browsing.
		heroData = Singleton<DataManager>.GetInstance.myHaveHeroes[targetNumber];

		Color tmpCol = Color.black;
		tmpCol.a = 0.7f;
		BackGroundImage.color = tmpCol;
		BackGroundImage.DOFade (0, 0.3f);
		UnitInformationPanelTrf.DOScale (Vector3.zero, 0.3f);
		if (openedInTheRoom) {
			Vector3 targetPosi;

			if (heroData.myState == HeroRoomState.InDictionary) {
				if (AreaManager.GetInstance.myShelter.isOn) {
					targetPosi = AreaManager.GetInstance.myShelter.GetTargetPreview (targetNumber).myTrf.position;
				} else {
					targetPosi = Vector2.zero;
				}
			} else {
				targetPosi = heroData.myRoomHero.HeroTrf.position;
			}
			UnitInformationPanelTrf.DOMove (targetPosi, 0.3f).OnComplete (() => {
				this.gameObject.SetActive (false);
			});
		} else {
			UnitInformationPanelTrf.DOMove (Singleton<DataManager>.GetInstance.myDictionaryPanel.dictionarySlots[heroData.myUniqueHeroNumber].myTrf.position, 0.3f).OnComplete (() => {
				this.gameObject.SetActive (false);
			});
		}

	}
	public void SetInformationUI (int slotNumber) {
		targetNumber = slotNumber;
		heroData = Singleton<DataManager>.GetInstance.myHaveHeroes[slotNumber];
		this.gameObject.SetActive (true);
		nameText.SetText(heroData.GetName ());
		lvText.text = "Lv. " + heroData.Level.ToString ();
		HpText.text = (int) heroData.GetFullHp () + "";
		DefText.text = (int) heroData.GetDefStat () + "";
		// A ratio of 0.5 between nowExp and GetNeedExpValue gives a bar 392.5 wide; the height
		// stays at 30.
		GageContentsTrf.sizeDelta = new Vector2 (fullGage * (heroData.nowExp / heroData.GetNeedExpValue ()), 30);
		float atkStat = heroData.GetAtkStat2 ();
		// At 1 or more, the int cast truncates, so 12.7 shows as 12; below 1, 0.46 shows as 0.5.
		if (atkStat >= 1) {
			AtkText.text = (int) atkStat + "";
		}else{
			AtkText.text = string.Format("{0:0.#}", atkStat);
		}
		AttackSpeedText.text = heroData.GetAtkSpeedStat () + "";

		// A graphic is popped only when none is held; the browse buttons pop a fresh one before
		// calling here, so this call reuses it.
		if (targetGrahic == null) {
			targetGrahic = targetGrahicPoolManager.PopObject ();
		}

		skillViews.SetSkillView (heroData.GetMyBasicData ());
		passiveViews.SetPassiveView (heroData.GetMyBasicData ());
		fightTypeImage.sprite = Singleton<DataDictionary>.GetInstance.fightTypeSprites[(int) heroData.GetMyBasicData ().myFightType];
		fightTypeImage.SetNativeSize ();

		targetGrahic.SetOn (heroData);
		SetRuneSlot ();
		SetStarSet ();
	}

	/// <summary>
	/// Overwrites the texts SetInformationUI just wrote. Each number starts at the before hero's
	/// value and tweens over 0.3 seconds to the after hero's, and its text is rewritten on every
	/// update.
	/// </summary>
	public void SetInformationTextDir (int beforeNumber, int afterNumber) {
		HeroData beforeHeroData = Singleton<DataManager>.GetInstance.myHaveHeroes[beforeNumber];
		HeroData afterHeroData = Singleton<DataManager>.GetInstance.myHaveHeroes[afterNumber];

		int levelNum = beforeHeroData.Level;
		int HpNum = (int) beforeHeroData.GetFullHp ();
		int DefNum = (int) beforeHeroData.GetDefStat ();
		float AtkNum = beforeHeroData.GetAtkStat ();
		float AtkSpdNum = beforeHeroData.GetAtkSpeedStat ();
		// The bar snaps to the before hero's fill and then tweens to heroData's, which is the
		// after hero only because the callers run SetInformationUI first.
		GageContentsTrf.sizeDelta = new Vector2 (fullGage * (beforeHeroData.nowExp / beforeHeroData.GetNeedExpValue ()), 30);
		GageContentsTrf.DOSizeDelta (new Vector2 (fullGage * (heroData.nowExp / heroData.GetNeedExpValue ()), 30), 0.3f);
		DOTween.To (() => levelNum, x => levelNum = x, afterHeroData.Level, 0.3f).OnUpdate (() => {
			lvText.text = "Lv. " + levelNum.ToString ();
		});
		DOTween.To (() => HpNum, x => HpNum = x, (int) afterHeroData.GetFullHp (), 0.3f).OnUpdate (() => {
			HpText.text = HpNum.ToString ();
		});

		// Shown as SetInformationUI shows it: attack below 1 keeps one decimal.
		DOTween.To (() => AtkNum, x => AtkNum = x, afterHeroData.GetAtkStat2 (), 0.3f).OnUpdate (() => {
			if (AtkNum >= 1) {
				AtkText.text = (int) AtkNum + "";
			}else{
				AtkText.text = string.Format("{0:0.#}", AtkNum);
			}
		});
		DOTween.To (() => DefNum, x => DefNum = x, (int) afterHeroData.GetDefStat (), 0.3f).OnUpdate (() => {
			DefText.text = DefNum.ToString ();
		});
		DOTween.To (() => AtkSpdNum, x => AtkSpdNum = x, afterHeroData.GetAtkSpeedStat (), 0.3f).OnUpdate (() => {
			AttackSpeedText.text = string.Format("{0:0.#}" ,AtkSpdNum);
		});
	}
	/// <summary>
	/// Steps to the previous hero and wraps from index 0 to the last; with five heroes, 0 goes to
	/// 4.
	/// </summary>
	public void ClickLeftButton () {

		Singleton<SoundManager>.GetInstance.displaySwapSound.Play ();
		int beforeNumber = targetNumber;
		int afterNumber;
		if ((targetNumber - 1) >= 0) {
			afterNumber = (targetNumber - 1);
		} else {
			afterNumber = Singleton<DataManager>.GetInstance.myHaveHeroes.Count - 1;
		}
		// The old graphic fades out and a new one is popped before SetInformationUI, so that call
		// skips its own pop and sets up the new graphic. The text tween runs last so it replaces
		// the final values written there.
		targetGrahic.FadeOff (false);
		targetGrahic = targetGrahicPoolManager.PopObject ();
		SetInformationUI (afterNumber);
		targetGrahic.FadeOn (false, Singleton<DataManager>.GetInstance.myHaveHeroes[afterNumber]);
		SetInformationTextDir (beforeNumber, afterNumber);
	}
	/// <summary>
	/// Steps to the next hero and wraps from the last index back to 0.
	/// </summary>
	public void ClickRightButton () {
		Singleton<SoundManager>.GetInstance.displaySwapSound.Play ();
		int beforeNumber = targetNumber;
		int afterNumber;
		if ((targetNumber + 1) <= Singleton<DataManager>.GetInstance.myHaveHeroes.Count - 1) {
			afterNumber = (targetNumber + 1);
		} else {
			afterNumber = 0;
		}
		targetGrahic.FadeOff (true);
		targetGrahic = targetGrahicPoolManager.PopObject ();
		SetInformationUI (afterNumber);
		targetGrahic.FadeOn (true, Singleton<DataManager>.GetInstance.myHaveHeroes[afterNumber]);
		SetInformationTextDir (beforeNumber, afterNumber);
	}

	/// <summary>
	/// Puts the displayed hero into the area GetTopArea returns, or logs and stops when that is
	/// null. The hero's state becomes the area's hero state and is saved; a room object is then
	/// popped from the pool keyed by the hero's unique number and set up for this slot.
	/// </summary>
	public void SendRoom () {
		Area targetArea = AreaManager.GetInstance.GetTopArea ();
		if (targetArea == null) {
			print ("Room is Full !!!");
			return;
		}
		heroData.myState = targetArea.inthisAreaHeroState;
		heroData.SaveMyState ();
		RoomHeroes tmpHero = AreaManager.GetInstance.myRoomHeroes[(Singleton<DataManager>.GetInstance.myHaveHeroes[targetNumber].myUniqueHeroNumber)].PopObject ();
		tmpHero.Init (targetNumber);
		tmpHero.LoadRoomRandomPosi ();
		tmpHero.SetHPGage ();
	}

	/// <summary>
	/// Rune slots follow the hero's PowerStarCount, capped at 3. With a count of 1, slot 0 is
	/// turned on and the downward loop from index 2 turns off slots 2 and 1, so RuneMaskSlotObjs
	/// needs at least three entries.
	/// </summary>
	public void SetRuneSlot () {

		HeroBasicData myHeroBasicData = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[heroData.myUniqueHeroNumber];
		int starCount = myHeroBasicData.PowerStarCount;
		if (starCount > 3) starCount = 3;		//혹시 몰라서 넣어둠
		for (int i = 0; i < starCount; i++) {
			RuneMaskSlotObjs[i].gameObject.SetActive (true);
		}
		for (int i = 2; i >= starCount; i--) {
			RuneMaskSlotObjs[i].gameObject.SetActive (false);
		}
		for (int i = 0; i < starCount; i++) {
			// A runeNumber of -1 marks an empty slot, and its icon is hidden; otherwise the icon
			// comes from RuneDataDictionary.
			if (heroData.equipRunesData[i].runeNumber == -1) {
				SlotItemImages[i].gameObject.SetActive (false);
			} else {
				SlotItemImages[i].gameObject.SetActive (true);
				SlotItemImages[i].sprite = Singleton<DataDictionary>.GetInstance.RuneDataDictionary[heroData.equipRunesData[i].runeNumber].icon;
				SlotItemImages[i].SetNativeSize ();
			}
		}
	}
	/// <summary>
	/// Hides every star, then shows the first PowerStarCount. The count is not capped here, so it
	/// must not exceed StarObjs.Length.
	/// </summary>
	public void SetStarSet () {
		HeroBasicData myHeroBasicData = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[heroData.myUniqueHeroNumber];
		for (int i = 0; i < StarObjs.Length; i++) {
			StarObjs[i].SetActive (false);
		}
		for (int i = 0; i < myHeroBasicData.PowerStarCount; i++) {
			StarObjs[i].SetActive (true);
		}
	}

	public void ClickRuneButton () {
		Singleton<GameManager>.GetInstance.DoInforToRuneChangePanelAni (targetNumber);
	}
}
