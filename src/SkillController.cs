/*
 * Manages battle skill buttons and the SP resource. Buttons come from a simple pool and are
 * shared: each SkillPoolManager gets one button, every unit with that skill is added to it, and
 * the button is disabled once no units remain. InitSP sets the SP cap from a base value plus owned
 * battle items. AddSp and UseStat change the current SP and refresh the text, the bar and the pip
 * images.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkillController : MonoBehaviour {

	public RectTransform myTrf;
	public RectTransform SetterTrf;

	public BattleManager myBattleManager;

	public skillIcon poolObject;

	public List<skillIcon> ActiveSkillBtnList;
	public List<skillIcon> poolList;

	public GameObject myLockObj;

	public int AddSpStat;
	public Text SpText;
	public SpImage[] spImages;
	public RectTransform SpRtrf;
	int NowSpStat = 20;
	public int baseSpStat = 10;
	int FullSpStat = 20;

	
	public ItemData[] itemDatas;
	public GridLayoutGroup gridLayoutGroup;
	public float[] xSizes;
	float ySize = 67;

	#region SkillBtnControl

	public void AddSkillBtn(BattleUnit bu)
	{
		int number = ActiveSkillBtnList.Count;
		SkillPoolManager myPM = Singleton<DataDictionary>.GetInstance.skillInformations[bu.myHeroData.GetMyBasicData().mySkillNumber].mySkillPoolManager;

		myPM.AddBu(bu);

		// If a button already exists for this skill, the unit joins it. SetCost runs only when a
		// new button is made.
		for (int i = 0; i < number; i++)
		{
			if(ActiveSkillBtnList[i].mySkillPoolManager == myPM)
			{
				bu.mySkillBtn = myPM.mySkillBtn;
				bu.mySkillBtn.mySkillPoolManager.AddSkillicon(bu);

				if (!bu.mySkillBtn.isUsable)
					bu.mySkillBtn.SetUsable();

				return;


			}
		}

		var temp = PopObject();
		temp.SetSkillIcon(myPM);
		bu.mySkillBtn = temp;
		myPM.AddSkillicon(bu);
		if (!temp.isUsable)
			temp.SetUsable();

		bu.mySkillBtn.SetCost();
	}

	public void RemoveSkillBtn(BattleUnit bu)
	{
		bu.mySkillBtn.mySkillPoolManager.RemoveBu(bu);
		if(bu.mySkillBtn.mySkillPoolManager.GetBuCount() == 0)
		{
			bu.mySkillBtn.SetDisUsable();
		}
	}


	public void ClearBtnInformations()
	{
		int Counts = ActiveSkillBtnList.Count;
		// The count is read first and index 0 is removed on each pass, because the list shrinks as
		// the loop runs.
		for(int i=0; i<Counts; i++)
		{
			ActiveSkillBtnList[0].mySkillPoolManager.ClearBu();
			ActiveSkillBtnList[0].DisableObject();
			ActiveSkillBtnList.RemoveAt(0);
		}
		
	}



	public skillIcon PopObject()
	{
		skillIcon temp;
		// An empty pool creates a new icon under SetterTrf; either way, the icon is added to the
		// active list.
		if (poolList.Count == 0)
			temp = Instantiate(poolObject, SetterTrf);
		else
		{
			temp = poolList[0];
			poolList.RemoveAt(0);
		}

		ActiveSkillBtnList.Add(temp);
		temp.SetUsable();
		temp.SetNotPlaying();
		return temp;
	}
	
	public void PushObject(skillIcon pushedObject)
	{
		poolList.Add(pushedObject);
	}
	#endregion

	#region SkillController

	public void SkillControllerOn()
	{
		gameObject.SetActive(true);
		myTrf.anchoredPosition = Vector2.zero;
	}

	public void SkillControllerUp()
	{		
		myTrf.DOAnchorPosY(0, 0.3f);
	}
	public void SkillControllerDown()
	{
		myTrf.DOAnchorPosY(-500, 0.3f);
	}
	public void SkillControllerOff()
	{
		gameObject.SetActive(false);
	}
	#endregion

	public void DoLock()
	{
		myLockObj.SetActive(true);
	}
	public void DoUnlock()
	{
		myLockObj.SetActive(false);
	}

	public void InitSP()
	{
		FullSpStat = baseSpStat;

		// With baseSpStat 10 and two owned items worth 3 each, the cap is 16, and SP starts full.
		for(int i=0; i<itemDatas.Length; i++)
		{
			if(Singleton<DataManager>.GetInstance.CheckBattleItemHave(itemDatas[i]))
			{
				FullSpStat += itemDatas[i].intValue;
			}
		}

		NowSpStat = FullSpStat;
		SpTextSet();
		SetGrid();
	}

	void SetGrid()
	{
		// spImages needs at least 20 entries, and xSizes must have an index 20 - FullSpStat, so a
		// cap of 16 uses xSizes[4].
		for (int i = FullSpStat; i < 20; i++)
		{
			spImages[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < FullSpStat; i++)
		{
			spImages[i].gameObject.SetActive(true);
		}

		gridLayoutGroup.cellSize = new Vector2(xSizes[20 - FullSpStat], ySize);
	}

	public void AddSp(int addPoint = 2)
	{
		// Nothing changes at full SP; otherwise the gain is clamped, so 19 of 20 plus 2 gives 20.
		if(NowSpStat < FullSpStat)
		{
			if (NowSpStat + addPoint > FullSpStat)
			{
				NowSpStat = FullSpStat;
			}	
			else
			{
				NowSpStat += addPoint;
			}
			SpTextSet();
		}
	}

	public bool UseStat(int useValue)
	{
		// Spending exactly the remaining SP is allowed and leaves 0; a shortfall shows a popup and
		// leaves SP unchanged.
		if(NowSpStat - useValue < 0)
		{
			Singleton<GlobalUIManager>.GetInstance.myPopUpTextPoolManager.PopObject().UpText(
				Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position.GetV3Z0(), Singleton<LocaleManager>.GetInstance.GetValue("System.PopUpMessage.LackSp"));
			return false;
		}
		else
		{
			NowSpStat -= useValue;
			SpTextSet();			
			
		}
		return true;
	}


	void SpTextSet()
	{

		SpText.text = NowSpStat + "/" + FullSpStat;
		// The bar width scales from 0 to 1071 with the SP ratio, so 10 of 20 tweens to 535.5 over
		// 0.2 seconds.
		SpRtrf.DOSizeDelta(new Vector2(1071 * ((float)NowSpStat / FullSpStat), 39), 0.2f).SetEase(Ease.Linear);
		
		SetSpImages();

	}

	void SetSpImages()
	{
		for (int i = NowSpStat; i < FullSpStat; i++)
		{
			spImages[i].SetDisactive();
		}

		for (int i = 0; i < NowSpStat; i++)
		{
			spImages[i].SetActive();
		}
	}



}
