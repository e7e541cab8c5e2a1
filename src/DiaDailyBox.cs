/*
 * Runs a daily shop box that shows three goods slots and rerolls them at each local midnight.
 * Slots are stored as indexes into lennons, with 0 marking a hero experience pack whose hero and
 * experience amount are also saved per slot in ObscuredPrefs. Start draws and saves a new set on
 * the first run and reloads the saved set on later runs. In both cases PopBtns must run before
 * LoadHeroPack, which writes into liveBtns by slot position. Update counts down and calls DoChange
 * once midnight passes.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.RectTransform;

public class DiaDailyBox : MonoBehaviour
{
    /// <summary>
    /// Candidate goods: each percent feeds the random draw, and a drawn index above 0 selects that
    /// entry's goodsBuyBtn.
    /// </summary>
    public Lennon[] lennons;
    /// <summary>
    /// Hero exp buttons are picked by slot position, so a hero pack in slot 2 uses entry 2; this
    /// needs at least three entries.
    /// </summary>
    public GoodsBuyBtn[] expArrays;
    public Text timeText;
    private DateTime targetTime;
    private string timeSaverKey = "Shop.DailyPackTime";
    /// <summary>
    /// When true, Update neither counts down nor rerolls.
    /// </summary>
    public bool TimeLock;
    /// <summary>
    /// Persisted flag telling Start whether a saved set of slot indexes already exists.
    /// </summary>
    public BoolSaver firstMake = new BoolSaver("shop.dolor.dailyBox.isFirstMake", false, false, false);
    /// <summary>
    /// Buttons currently shown, kept in the same slot order as targetIndexs.
    /// </summary>
    public List<GoodsBuyBtn> liveBtns;
    public List<int> targetIndexs;

    void Start()
    {
        TargetTimeLoad();

        if (firstMake.GetValue())
        {
            LoadTargetIndexes();
        }
        else
        {
            MakeRandomPack();
            SaveTargetIndexes();
            firstMake.SetValue(true);
        }

        PopBtns();
        LoadHeroPack();

    }

    private void TargetTimeSave()
    {
        // Taking tomorrow's date gives midnight: at 15:20 the target becomes 00:00 of the next
        // day.
        targetTime = DateTime.Now.AddDays(1).Date;
        ObscuredPrefs.SetString(timeSaverKey, targetTime.ToString("yyyy/MM/dd HH:mm:ss"));
    }

    private void TargetTimeLoad()
    {
        string timeData = ObscuredPrefs.GetString(timeSaverKey);
        // With no stored value yet, one is saved first so the parse below has text to read.
        if (timeData == string.Empty)
        {
            TargetTimeSave();
        }

        targetTime = DateTime.Parse(ObscuredPrefs.GetString(timeSaverKey));
    }

    void Update()
    {
        if (TimeLock)
        {
            return;
        }
        
        float totalMinute;

        var spanOfTime = targetTime - DateTime.Now;
        totalMinute = (float)spanOfTime.TotalMinutes;
        // The deadline has passed, so the target moves to the next midnight before rerolling; the
        // reroll then happens once per day.
        if (totalMinute < 0)
        {
            TargetTimeSave();
            DoChange();
        }

        string tempString;

        // With more than an hour left the timer shows minutes, otherwise seconds. Both branches
        // recompute the span from targetTime, which may just have been reset.
        if (totalMinute > 60)
        {
            tempString = RealTimeChecker.GetTimerStringMinutes((float)(targetTime - DateTime.Now).TotalMinutes);
        }
        else
        {
            tempString = RealTimeChecker.GetTimerStringSeconds((float)(targetTime - DateTime.Now).TotalSeconds);
        }

        timeText.text = tempString;
    }

    public void SaveTargetIndexes()
    {
        // The count is stored so LoadTargetIndexes knows how many keyed entries to read.
        ObscuredPrefs.SetInt("shop.dolor.dailyBox.targetIndexCount", targetIndexs.Count);
        for (int i = 0; i < targetIndexs.Count; i++)
        {
            ObscuredPrefs.SetInt("shop.dolor.dailyBox.targetIndex." + i, targetIndexs[i]);
        }
    }

    public void DoChange()
    {
        // Old buttons are hidden and liveBtns is cleared before PopBtns appends the new set.
        PushBtns();
        MakeRandomPack(); // 여기에 인덱스 만드는것까지 합침
        SaveTargetIndexes();
        PopBtns();
        LoadHeroPack();
    }

    public void LoadTargetIndexes()
    {
        int count = ObscuredPrefs.GetInt("shop.dolor.dailyBox.targetIndexCount");
        for (int i = 0; i < count; i++)
        {
            // Appends to the existing list rather than replacing it.
            targetIndexs.Add(ObscuredPrefs.GetInt("shop.dolor.dailyBox.targetIndex." + i));
        }
    }

    // 여기에 히어로팩도 만듬
    private void MakeRandomPack()
    {
        int[] percents = new int[lennons.Length];
        for (int i = 0; i < percents.Length; i++)
        {
            percents[i] = lennons[i].percent;
        }

        targetIndexs = new List<int>();
        var heroPackCount = 0;

        // Draws until three slots are filled. Nonzero indexes appear at most once, while 0 may
        // repeat up to the owned hero count. With one owned hero, the draws 0, 0, 4, 4, 2 give 0,
        // 4, 2.
        while (targetIndexs.Count < 3)
        {
            int currentIndex = MyExtensions.Weighted_random(percents);
            bool canAdd = true;
            for (int i = 0; i < targetIndexs.Count; i++)
            {
                // i == 0 인건 리롤했을 케이스없이 따로 처리한 것으로 사용하라는 뜻
                if (currentIndex != 0 && currentIndex == targetIndexs[i])
                {
                    canAdd = false;
                }
            }

            if (canAdd)
            {
                if (currentIndex == 0)
                {
                    if (heroPackCount < DataManager.GetInstance.myHaveHeroes.Count)
                    {
                        targetIndexs.Add(currentIndex);
                        heroPackCount++;
                    }
                }
                else
                {
                    targetIndexs.Add(currentIndex);
                }
            }
        }

        MakeHeroPack();// 출력되기 전 상태에서 준비할 것으로
        SaveTargetIndexes();// 출력되기 전 상태에서 준비할 것으로
    }

    public void MakeHeroPack()
    {
        HashSet<int> usedIndexes = new HashSet<int>();

        for (int i = 0; i < targetIndexs.Count; i++)
        {
            // 0번인 경우와 1번인 경우를 구분하여 데이터 메이킹 진행
            if (targetIndexs[i] == 0)
            {
                // Redraws until an unused hero turns up; hero slots are capped at the owned hero
                // count, so an unused one always remains.
                while (true)
                {
                    // 히어로 중 하나의 데이터를 3개 출력함.
                    var currentHeroIndex = UnityEngine.Random.Range(0, DataManager.GetInstance.myHaveHeroes.Count);
                    if (!usedIndexes.Contains(currentHeroIndex))
                    {
                        // Keys use the slot position, so LoadHeroPack reads them back with the
                        // same i.
                        ObscuredPrefs.SetInt("shop.dolor.dailyBox." + i + "slotNumber", currentHeroIndex);
                        // Int Range excludes its upper bound, so experience runs from 330 to 1499.
                        ObscuredPrefs.SetInt("shop.dolor.dailyBox." + i + "exp" , UnityEngine.Random.Range(330, 1500));
                        usedIndexes.Add(currentHeroIndex);
                        break;
                    }
                }
            }
        }
    }

    public void LoadHeroPack()
    {
        for (int i = 0; i < targetIndexs.Count; i++)
        {
            if (targetIndexs[i] == 0)
            {
                // value holds the hero's index in myHaveHeroes, and value2 holds the experience
                // amount.
                liveBtns[i].myGoodsInformation.value = ObscuredPrefs.GetInt("shop.dolor.dailyBox." + i + "slotNumber");
                liveBtns[i].myGoodsInformation.value2 = ObscuredPrefs.GetInt("shop.dolor.dailyBox." + i + "exp");
                var heroBasicData = DataManager.GetInstance.myHaveHeroes[liveBtns[i].myGoodsInformation.value].GetMyBasicData();
                liveBtns[i].PetRen.sprite = heroBasicData.icon;
                liveBtns[i].PetRen.SetNativeSize();
                liveBtns[i].GoodsText.text = LocaleManager.GetInstance.GetValue(heroBasicData.HeroNameKey) + " " + LocaleManager.GetInstance.GetValue("Shop.FText.Exp");
                liveBtns[i].ExpText.text = "EXP +" + liveBtns[i].myGoodsInformation.value2;
                // The price is experience times 1.3, truncated: 1000 exp costs 1300 and 333 exp
                // costs 432.
                liveBtns[i].NeedDiaValue = (int)(liveBtns[i].myGoodsInformation.value2 * 1.3f);
                liveBtns[i].PriceText.text = (liveBtns[i].NeedDiaValue).ToString();
                MyExtensions.layoutRefreshNF(liveBtns[i].horizontalLayoutGroup);
            }
        }
    }

    public void PopBtns()
    {
        for (int i = 0; i < targetIndexs.Count; i++)
        {
            if (targetIndexs[i] == 0)
            {
                liveBtns.Add(expArrays[i]);
            }
            else
            {
                liveBtns.Add(lennons[targetIndexs[i]].goodsBuyBtn);
            }
        }

        for (int i = 0; i < liveBtns.Count; i++)
        {
            liveBtns[i].gameObject.SetActive(true);
            liveBtns[i].CheckActive();
        }
    }

    public void PushBtns()
    {
        for (int i = 0; i < liveBtns.Count; i++)
        {
            // Clears each shown good's bought state so a rerolled button starts unpurchased.
            liveBtns[i].myGoodsInformation.SetIsBuy(false);
            liveBtns[i].gameObject.SetActive(false);
        }

        liveBtns.Clear();
    }
}
