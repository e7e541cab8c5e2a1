/*
 * Builds and animates the world map panel. It finds the first uncleared stage earth, lays out
 * preview units for that stage's enemies and for the heroes placed in the flight area, and starts
 * the move into battle. WorldMap2 owns two PositionSetter2 instances, one per side. Each pops
 * units from BattleManager pools, arranges them into centered columns, attaches pooled level texts
 * and fades everything in. Previews must exist before the curtain tween completes, because that
 * callback fades them in, and closing returns units and texts to their pools. The good and bad
 * buffs of the target stage can be rerolled after an ad, using weighted rows of a CSV table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;

/// <summary>
/// Lays out one side's preview units as a roughly square grid of columns centered on (CenterX,
/// CenterY), and owns the pooled units and level texts it shows until ViewClear and PushTexts give
/// them back.
/// </summary>
[Serializable]
public class PositionSetter2
{
    /// <summary>
    /// Used only by TextOn, to read the target earth's good and bad buffs.
    /// </summary>
    public WorldMap2 worldMap2;

    /// <summary>
    /// One entry per column; YSetting spaces columns by their index in this list.
    /// </summary>
    public List<PreviewClass> PreviewClassLists;
    /// <summary>
    /// Never cleared by ArraySetting, so ViewClear must have emptied it before a new layout, or old
    /// units would be laid out again.
    /// </summary>
    public List<BattleUnit> battleUnitList;
    /// <summary>
    /// Side of the grid: the smallest whole number whose square is at least the unit count.
    /// </summary>
    public int length;
    public List<LevelText> levelTextList;
    public List<PmIcon> PmIconList;

    /// <summary>
    /// Grid center in world units; MinGapX and MinGapY are the spacing between columns and between
    /// rows.
    /// </summary>
    public float CenterX = 3.3f;
    public float CenterY = -2.8f;
    public float MinGapX = 1.7f;
    public float MinGapY = 1f;

    public PositionSetter2() { }

    /// <summary>
    /// Enemy layout: the first monster of every stage entry except the last (at most four) fills
    /// the grid, and one boss unit from the last entry gets its own final column. With 3 entries, 2
    /// units give length 2, so one column of two units plus the boss column.
    /// </summary>
    public void ArraySetting(BattleFieldInformation SI)// 이제는 플라잉 어레이 4개까지다
    {

        PreviewClassLists.Clear();

        // The last stage entry is kept for the boss, so it is left out of this count.
        int flyingArrayLenght = SI.StageInformations.Count - 1;

        if (flyingArrayLenght > 4)// 리스트가 범위를 벗어나지 않게
        {
            flyingArrayLenght = 4;
        }

        //오브젝트 생성
        for (int i = 0; i < flyingArrayLenght; i++)
        {
            // Only the first monster of each entry is shown; the level is copied from the stage
            // data onto the pooled unit.
            BattleUnit bu = Singleton<BattleManager>.GetInstance.MonsterBattleUnitViews[SI.StageInformations[i].BattleMonsters[0].monsterData.myUniqueNumber].PopObject();
            bu.SetPreview();
            bu.myHeroData.Level = SI.StageInformations[i].BattleMonsters[0].Level;
            battleUnitList.Add(bu);//그림쑤닷!
            
        }

        //숫자 정리
        int temp = 0;
        // Example: 5 units gives temp 1 (1 < 5), then 2 (4 < 5), then 3 (9 >= 5), so length is 3.
        // With 0 units length is 1 and no column is made.
        while (true)
        {
            temp++;
            if (temp * temp >= battleUnitList.Count)
            {
                length = temp;
                break;
            }
        }

        //집어 넣기
        for (int i = 0; i < length; i++)
        {

            // A column is made only if its first slot holds a unit; with 5 units and length 3,
            // columns get units 0-2 and 3-4, and the third column is never made.
            if (i * length < battleUnitList.Count)
            {
                PreviewClassLists.Add(new PreviewClass());
                PreviewClassLists[i].battleUnitLists = new List<BattleUnit>();
            }
            else
            {
                break;
            }

            for (int j = 0; j < length; j++)
            {
                // Fills the column in order and stops at the last unit, so only the final column
                // can be short.
                if (i * length + j < battleUnitList.Count)
                {
                    PreviewClassLists[i].battleUnitLists.Add(battleUnitList[i * length + j]);
                }
                else
                {
                    break;
                }
            }
        }

        // Throws if the last entry has no monsters, because the fallback below indexes Count-1.
        BattleMonsterInformation bmi = null;
        //리스트에 값이 없다면 잘못 찾아온거임.
        int count = SI.StageInformations[SI.StageInformations.Count-1].BattleMonsters.Count;
        for (int i = 0; i < count; i++)
        {
            // Keeps overwriting, so if several monsters are bosses the last one wins.
            if (SI.StageInformations[SI.StageInformations.Count-1].BattleMonsters[i].monsterData.isBoss)
            {
                bmi = SI.StageInformations[SI.StageInformations.Count-1].BattleMonsters[i];
            }
        }

        // With no boss flagged, the last monster of the last entry stands in as the boss.
        if (bmi == null)
        {
            bmi = SI.StageInformations[SI.StageInformations.Count-1].BattleMonsters[SI.StageInformations[SI.StageInformations.Count-1].BattleMonsters.Count-1];
        }
        
        // Added after the grid was built, so the boss is not part of the square and always sits
        // alone in the rightmost column.
        BattleUnit bossUnit = Singleton<BattleManager>.GetInstance.MonsterBattleUnitViews[bmi.monsterData.myUniqueNumber].PopObject();

        bossUnit.SetPreview();
        bossUnit.myHeroData.Level = bmi.Level;
        PreviewClassLists.Add(new PreviewClass());
        PreviewClassLists[PreviewClassLists.Count - 1].battleUnitLists = new List<BattleUnit>();
        PreviewClassLists[PreviewClassLists.Count - 1].battleUnitLists.Add(bossUnit);
        battleUnitList.Add(bossUnit);//그림쑤닷!


        //위치 세팅
        for (int i = 0; i < PreviewClassLists.Count; i++)
        {
            // Runs only after every column exists, including the boss column, because YSetting
            // centers on PreviewClassLists.Count.
            YSetting(PreviewClassLists[i].battleUnitLists, i);

        }
    }

    /// <summary>
    /// Hero overload: heroIndexes holds indexes into myHaveHeroes; dead heroes are skipped, so the
    /// grid can hold fewer units than heroIndexes has entries.
    /// </summary>
    public void ArraySetting(List<int> heroIndexes)
    {
        // Units come from battleUnitList, which ViewClear must have emptied first.
        PreviewClassLists.Clear();

        //오브젝트 생성
        for (int i = 0; i < heroIndexes.Count; i++)
        {

            int target = Singleton<DataManager>.GetInstance.myHaveHeroes[heroIndexes[i]].myUniqueHeroNumber;
            // Dead heroes are skipped before any unit is popped, so they take no grid slot and
            // show no skill icon.
            if (Singleton<DataManager>.GetInstance.myHaveHeroes[heroIndexes[i]].isDead)
            {
                continue;
            }
            BattleUnit bu = Singleton<BattleManager>.GetInstance.HeroBattileUnitViews[target].PopObject();
            bu.myHeroData = Singleton<DataManager>.GetInstance.myHaveHeroes[heroIndexes[i]];
            int skillNumber = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[bu.myHeroData.myUniqueHeroNumber].mySkillNumber;
            // Pops a skill icon only when CheckOverlap returns false for this skill number.
            if(Singleton<GlobalUIManager>.GetInstance.stageSelectMap.skillIconPoolManager.CheckOverlap(skillNumber) == false)
            {
                Singleton<GlobalUIManager>.GetInstance.stageSelectMap.skillIconPoolManager.PopObject().SkillIconSetting(skillNumber);
            }
            bu.SetPreview();
            battleUnitList.Add(bu);//그림쑤닷!

        }

        // Uses BattleUnit's own ordering, so grid order follows the sort and not the order of
        // heroIndexes.
        battleUnitList.Sort();


        //숫자 정리
        int temp = 0;
        while (true)
        {
            temp++;
            if (temp * temp >= battleUnitList.Count)
            {
                length = temp;
                break;
            }
        }


        //집어 넣기
        for (int i = 0; i < length; i++)
        {

            // Same column filling as the enemy overload, but with no extra boss column.
            if (i * length < battleUnitList.Count)
            {
                PreviewClassLists.Add(new PreviewClass());
                PreviewClassLists[i].battleUnitLists = new List<BattleUnit>();
            }
            else
            {
                break;
            }

            for (int j = 0; j < length; j++)
            {
                if (i * length + j < battleUnitList.Count)
                {
                    PreviewClassLists[i].battleUnitLists.Add(battleUnitList[i * length + j]);
                }
                else
                {
                    break;
                }
            }
        }

        //위치 세팅
        for (int i = 0; i < PreviewClassLists.Count; i++)
        {
            YSetting(PreviewClassLists[i].battleUnitLists, i);

        }
    }
      
    /// <summary>
    /// Places one column. Example: 3 columns with MinGapX 1.7 give x = 1.7, so columns sit at
    /// CenterX - 1.7, CenterX and CenterX + 1.7. Two units with MinGapY 1 give y = 0.5, so they sit
    /// at CenterY - 0.5 and CenterY + 0.5.
    /// </summary>
    public void YSetting(List<BattleUnit> buList, int Xindex)
    {
        int count = buList.Count;
        float x = (PreviewClassLists.Count-1) * MinGapX / 2;
        float y = (count - 1) * MinGapY / 2;
        for (int i = 0; i < count; i++)
        {
            buList[i].myTrf.position = new Vector3(CenterX + Xindex * MinGapX - x, CenterY + i * MinGapY - y, 0);
        }
    }

    /// <summary>
    /// Returns every shown unit, boss included, to its pool and leaves battleUnitList empty for the
    /// next ArraySetting.
    /// </summary>
    public void ViewClear()
    {
        ViewClearList(battleUnitList);
    }

    private void ViewClearList(List<BattleUnit> buList)
    {
        int count = buList.Count;

        for (int i = 0; i < count; i++)
        {
            // Always takes index 0 and removes it, so the loop runs the starting count of times
            // while the list shrinks.
            buList[0].SetDefault();
            buList[0].PushToPoolManager();
            buList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Hides the units right after layout, so they can fade in once the curtain opens.
    /// </summary>
    public void AllAlpha0()
    {
        Alpha0List(battleUnitList);
    }

    public void AllFadeIn(Transform targetParent)
    {
        FadeIn(battleUnitList, targetParent);
    }

    private void Alpha0List (List<BattleUnit> buList)
    {
        for (int i = 0; i < buList.Count; i++)
        {
            buList[i].SetAlpha0();
        }
    }

    /// <summary>
    /// Reparents each unit before fading it, then fades every level text and buff icon this side
    /// already popped, so TextOn must have run first.
    /// </summary>
    private void FadeIn(List<BattleUnit> buList, Transform targetParent)
    {
        for (int i = 0; i < buList.Count; i++)
        {
            buList[i].myTrf.SetParent(targetParent);
            buList[i].SetFadeIn();
        }
        TextFadeIn();
    }
    /// <summary>
    /// Pops one level text per shown unit at alpha 0; FadeIn later brings them to full.
    /// </summary>
    public void AllTextOn(LevelTextPoolManager levelTextPM, bool doCondition)
    {
        TextOn(battleUnitList, levelTextPM, doCondition);
    }
    private void TextOn(List<BattleUnit> buList, LevelTextPoolManager levelTextPM, bool doCondition)
    {
        for (int i = 0; i < buList.Count; i++)
        {
            LevelText temp = levelTextPM.PopObject();
            // Starts at the HP gage's world position and moves it left by the gage's local x.
            temp.myTrf.position = buList[i].hpGage.transform.position + (Vector3.left * buList[i].hpGage.transform.localPosition.x);
            temp.SetText("Lv. " + buList[i].myHeroData.Level);
            temp.myText.SetAlpha(0);
            temp.gameObject.SetActive(true);
            levelTextList.Add(temp);

            // The buff icon starts hidden; only heroes (doCondition true) can turn it on.
            temp.myPmIcon.myObj.SetActive(false);

            if(doCondition)
            {
                FightType fightT = Singleton<DataDictionary>.GetInstance.HeroDataDictionary[buList[i].myHeroData.myUniqueHeroNumber].myFightType;

                // A hero whose fight type matches the good buff gets an up icon in UpColor. A
                // match with the bad buff gets a DownColor icon turned 180 degrees. Any other hero
                // keeps the icon hidden.
                if (fightT == worldMap2.stageEarths[worldMap2.targetIndex].GetBattleFieldInformation().GoodBuff.fightType)//버프
                {
                    temp.myPmIcon.myObj.SetActive(true);
                    temp.myPmIcon.myImg.color = temp.myPmIcon.UpColor;
                    temp.myPmIcon.myTrf.localEulerAngles = Vector3.zero;
                }
                else if (fightT == worldMap2.stageEarths[worldMap2.targetIndex].GetBattleFieldInformation().BadBuff.fightType)
                {
                    temp.myPmIcon.myObj.SetActive(true);
                    temp.myPmIcon.myImg.color = temp.myPmIcon.DownColor;
                    temp.myPmIcon.myTrf.localEulerAngles = Vector3.forward * 180;
                }
                // Icons start transparent so TextFadeIn can fade them in with the text.
                temp.myPmIcon.myImg.SetAlpha(0);
            }
            
        }
        

    }

    private void TextFadeIn()
    {
        for (int i = 0; i < levelTextList.Count; i++)
        {
            // Both fades run for 0.2 seconds.
            levelTextList[i].myText.DOFade(1, 0.2f);
            levelTextList[i].myPmIcon.myImg.DOFade(1, 0.2f);
        }
    }

    /// <summary>
    /// Returns every level text to its pool, removing from the front just as ViewClearList does.
    /// </summary>
    public void PushTexts()
    {
        int count = levelTextList.Count;
        for (int i = 0; i < count; i++)
        {

            levelTextList[0].PushObject();
            levelTextList.RemoveAt(0);
        }
    }

    public void AllPmIconOn(PmIconPoolManager pmIconPM, BattleFieldInformation bi)
    {
        PmIconOn(battleUnitList, pmIconPM, bi);
    }

    public void PushImgs()
    {
        int count = PmIconList.Count;
        for (int i = 0; i < count; i++)
        {

            PmIconList[0].PushObject();
            PmIconList.RemoveAt(0);
        }
    }

    private void PmIconOn(List<BattleUnit> buList, PmIconPoolManager pmIconPM, BattleFieldInformation bi)
    {
        for (int i = 0; i < buList.Count; i++)
        {
            PmIcon temp = pmIconPM.PopObject();

            temp.SetPmIcon(buList[i].myTrf, false);
            temp.myImg.SetAlpha(0);
            temp.myObj.SetActive(true);
            PmIconList.Add(temp);
        }

    }

    private void PmIconFadeIn()
    {
        for (int i = 0; i < PmIconList.Count; i++)
        {
            PmIconList[i].myImg.DOFade(1, 0.2f);
        }
    }
}

/// <summary>
/// Panel controller. isOn marks it as open, isOnning blocks closing while the opening tween runs,
/// and closeLock blocks both close paths.
/// </summary>
public class WorldMap2 : MonoBehaviour
{
    public RectTransform myTrf;
    public Transform RoomWorldMapTrf;
    public StageEarth2[] stageEarths;

    public StatPmPanel statPmPanel;

    public bool isOn;

    public OneShotSound openSound;
    public bool closeLock;
    public OneShotSound closeSound;


    /// <summary>
    /// True from the start of the opening tween until its completion callback.
    /// </summary>
    private bool isOnning;

    public RectTransform MaskTrf;
    public RectTransform TopLineTrf;
    public RectTransform DownLineTrf;

    /// <summary>
    /// Duration and ease of the curtain (mask and line) tween in CuttonOn.
    /// </summary>
    private float cuttonTime = 0.2f;
    private Ease CuttonEase = Ease.OutQuad;

    /// <summary>
    /// HeroSetter lays out the flight-area heroes; EnemySetter lays out the target earth's enemies.
    /// </summary>
    public PositionSetter2 HeroSetter;
    public PositionSetter2 EnemySetter;
    public int fee;
    public SkillIconPoolManager skillIconPoolManager;

    public GameObject StageTextObj;
    public GameObject VsOb;

    public Sprite ClearPerviewSprite;
    public Sprite ClearEarthSprite;
    public GameObject AdButtonObj;
    public Button GoButton;

    public int targetIndex;//0~2

    public Image myWorldMapRen;
    public Image myPreviewRen;

    public RectTransform CursorTrf;


    [FoldoutGroup("Door")]
    public RectTransform DoorPanel;
    [FoldoutGroup("Door")]
    public Image Light;
    [FoldoutGroup("Door")]
    public RectTransform UpDoor;
    [FoldoutGroup("Door")]
    public RectTransform DownDoor;
    [FoldoutGroup("Door")]
    private float DoorCloseTime = 0.3f;
    private float ShakeTime = 0.3f;
    private float FadeTime = 0.5f;

    public RectTransform btnTrf;
    public Vector3 originPosi;

    public Text PowerText, EnemyText;
    public LevelTextPoolManager levelTextPoolManager;
    public PmIconPoolManager pmIconPoolManager;

    public Text worldText, stageText;
    public Text ButtonText;
    public Image ButtonImg;
    public Sprite disableSprite;
    public string stringValue = "Continue";
    public float alphaValue = 0.25f;

    public CSVImporter statBuffCsvImporter;
    private int[] weightedArray1;
    private int[] weightedArray2;

    /// <summary>
    /// Ignored if the panel is already open or the shelter is open. Otherwise it rebuilds the
    /// target earth and previews, hides the units, and animates the panel in from 800 units up at
    /// scale 0 over 0.3 seconds.
    /// </summary>
    public void OpenWorldMap()
    {
        if (isOn)
        {
            return;
        }

        // Set before the shelter check, so infinite mode is cleared even when opening is refused.
        Singleton<BattleManager>.GetInstance.isInfiMode = false;

        if (AreaManager.GetInstance.myShelter.isOn)
        {
            return;
        }

        openSound.Play();
        Singleton<SoundManager>.GetInstance.BGMChange(Singleton<SoundManager>.GetInstance.WorldMapClip);

        isOn = true;
        Singleton<GlobalUIManager>.GetInstance.swipePanels.SwipePanelLockOn();

        // A close still sliding out ends now, so its callback cannot clear the map built below.
        myTrf.DOKill(true);
        gameObject.SetActive(true);
        SetWorldMap();
        SetPreviews();

        HeroSetter.AllAlpha0();
        EnemySetter.AllAlpha0();

        CuttonOff();

        myTrf.anchoredPosition = Vector2.up * 800;
        myTrf.localScale = Vector2.zero;

        // CloseWorldMap returns early while this is set, so a close cannot start mid-open.
        isOnning = true;
        myTrf.DOAnchorPos(Vector2.zero, 0.3f);
        myTrf.DOScale(Vector2.one, 0.3f).OnComplete(() =>
        {
            // Areas are muted with the reason WorldMap only once; myAreas[0]'s reasons are the
            // check.
            if(AreaManager.GetInstance.myAreas[0].muteReason.Contains("WorldMap") == false)
            {
                AreaManager.GetInstance.muteAll("WorldMap");
            }

            CuttonOn();
            isOnning = false;
        });
    }

    public void CloseWorldMap()
    {
        if (closeLock)
        {
            return;
        }
        if (!isOn)
        {
            return;
        }

        // A close during the opening tween is ignored, not queued.
        if (isOnning)
        {
            return;
        }

        Singleton<SoundManager>.GetInstance.BGMChange(Singleton<SoundManager>.GetInstance.RoomBGMClip);
        closeSound.Play();
        isOn = false;
        Singleton<GlobalUIManager>.GetInstance.swipePanels.SwipePanelLockOff();

        // Moves back to 800 units up while shrinking, mirroring the open.
        myTrf.DOAnchorPos(Vector2.up * 800, 0.3f);

        // Texts go back to their pools right away, but units are cleared only when the scale tween
        // ends.
        EnemySetter.PushTexts();
        HeroSetter.PushTexts();
        statPmPanel.StatPanelOff();

        myTrf.DOScale(Vector2.zero, 0.3f).OnComplete(() =>
        {
            if (AreaManager.GetInstance.myAreas[0].muteReason.Contains("WorldMap"))
            {
                AreaManager.GetInstance.unmuteAll("WorldMap");
            }
            ClearPreviews();
            // Restores the scale and position, so the inactive object is left at its normal
            // layout.
            myTrf.localScale = Vector2.one;

            myTrf.anchoredPosition = Vector2.zero;
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Closes in one step, with no tween and no sound. Unlike CloseWorldMap it does not check isOn
    /// or isOnning, only closeLock.
    /// </summary>
    public void CloseWorldMapInstant()
    {
        if(closeLock)
        {
            return;
        }
        if (AreaManager.GetInstance.myAreas[0].muteReason.Contains("WorldMap"))
        {
            AreaManager.GetInstance.unmuteAll("WorldMap");
        }
        isOn = false;
        Singleton<GlobalUIManager>.GetInstance.swipePanels.SwipePanelLockOff();

        EnemySetter.PushTexts();
        HeroSetter.PushTexts();

        ClearPreviews();
        statPmPanel.StatPanelOff();
        myTrf.localScale = Vector2.one;

        myTrf.anchoredPosition = Vector2.zero;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the mask from 8 to 669 units high and moves the two lines out to ±330.4. When the mask
    /// is done, both sides fade in under this transform and the stat panel fades in.
    /// </summary>
    private void CuttonOn()//WorldMap
    {
        MaskTrf.DOSizeDelta(new Vector2(1242, 669), cuttonTime).SetEase(CuttonEase).OnComplete(()=>
        {
             HeroSetter.AllFadeIn(transform);
             EnemySetter.AllFadeIn(transform);
             statPmPanel.FadeIn();
        });
        TopLineTrf.DOAnchorPosY(330.400f, cuttonTime).SetEase(CuttonEase);
        DownLineTrf.DOAnchorPosY(-330.400f, cuttonTime).SetEase(CuttonEase);
    }

    private void CuttonOff()
    {
        // Collapses the curtain to an 8-unit strip with both lines at the center, the start state
        // for CuttonOn.
        MaskTrf.sizeDelta = new Vector2(1242, 8);
        TopLineTrf.anchoredPosition = Vector2.zero;
        DownLineTrf.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// When the last earth is cleared, only the cleared look is shown and no units are popped.
    /// Otherwise enemies and heroes are laid out first, because levelTextsSet needs both unit
    /// lists.
    /// </summary>
    private void SetPreviews()
    {
        if(CheckClear())
        {
            SetClear();
            return;
        }

        StageTextObj.SetActive(true);
        VsOb.SetActive(true);

        // In tutorial mode the labels are fixed and do not depend on targetIndex.
        if (Singleton<GameManager>.GetInstance.TutorialManager.isTutorialModeOn)
        {
            worldText.text = "TUTORIAL";
            stageText.text = "STAGE " + (1);
        }
        else
        {
            worldText.text = "WORLD " + (targetIndex);
            // The stage index is 0-based, so +1 shows the first stage as "Stage 1".
            stageText.text = "Stage " + (stageEarths[targetIndex].GetStageTargetIndex() + 1);
        }
        
        BattleFieldInformation bi = stageEarths[targetIndex].GetBattleFieldInformation();

        EnemySetter.ArraySetting(bi);

        // Passes indexes into DataManager's myHaveHeroes for the heroes in the flight area.
        HeroSetter.ArraySetting(AreaManager.GetInstance.flightArea.HaveHeroes);

        levelTextsSet();

        statPmPanel.StatPanelOn(bi);
    }

    /// <summary>
    /// The whole map counts as cleared when the last earth is cleared; earlier earths are not
    /// checked.
    /// </summary>
    private bool CheckClear()
    {
        return stageEarths[stageEarths.Length - 1].GetClear();
        
    }

    /// <summary>
    /// Swaps to the cleared sprites, disables the go button and restyles it through
    /// ButtonMakeContinue.
    /// </summary>
    private void SetClear()
    {
        myWorldMapRen.sprite = ClearEarthSprite;
        myPreviewRen.sprite = ClearPerviewSprite;
        GoButton.enabled = false;

        StageTextObj.SetActive(false);
        AdButtonObj.SetActive(false);
        VsOb.SetActive(false);
        ButtonMakeContinue();
    }

    /// <summary>
    /// Pushes back all preview units of both sides and all skill icons.
    /// </summary>
    private void ClearPreviews()
    {
        EnemySetter.ViewClear();
        HeroSetter.ViewClear();
        skillIconPoolManager.PushAll();
    }

    /// <summary>
    /// Disables every earth, then walks them in order. Cleared earths get DoClear, and the first
    /// uncleared one becomes the target and stops the walk, so later earths stay disabled. Example:
    /// with earths 0 and 1 cleared, targetIndex becomes 2.
    /// </summary>
    public void SetWorldMap()//Room 들어가서 호출할 곳
    {
        for (int i = 0; i < stageEarths.Length; i++)
        {
            stageEarths[i].DoDisable();
        }

        for (int i = 0; i < stageEarths.Length; i++)//Room 들어가서
        {
            if(stageEarths[i].GetClear())
            {
                stageEarths[i].DoClear();
                continue;
            }

            // If every earth is cleared, this line is never reached and targetIndex keeps its
            // previous value.
            targetIndex = i;

            myWorldMapRen.sprite = stageEarths[i].myWorldMapSprite;
            myPreviewRen.sprite = stageEarths[i].myPreviewSprite;

            // The cursor sits one world unit above the target earth.
            CursorTrf.position = stageEarths[i].transform.position + Vector3.up;

            stageEarths[i].SetTarget();

            break;
        }

        if(CheckClear())
        {
            CursorTrf.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reads the saved value through ObscuredPrefs, not the targetIndex field.
    /// </summary>
    public int GetTargetEarthIndex()
    {
        return ObscuredPrefs.GetInt("TargetEarthIndex");
    }

    /// <summary>
    /// Moves both doors from zero out to -1169 and 1188 over DoorCloseTime. It then shakes the
    /// panel for ShakeTime (strength 32, vibrato 60) and fades the light from transparent to full
    /// over FadeTime.
    /// </summary>
    public void DoorCloseAnimation()
    {
        DoorPanel.gameObject.SetActive(true);
        UpDoor.anchoredPosition = Vector2.zero;
        DownDoor.anchoredPosition = Vector2.zero;
        Color tempColor = Color.white;
        tempColor.a = 0;
        Light.color = tempColor;

        UpDoor.DOAnchorPosY(-1169, DoorCloseTime).SetEase(Ease.InQuad);
        DownDoor.DOAnchorPosY(1188, DoorCloseTime).SetEase(Ease.InQuad).OnComplete(() =>
        {
            DoorPanel.DOShakeAnchorPos(ShakeTime, 32, 60).OnComplete(()=> 
            {
                Light.DOFade(1,FadeTime).SetEase(Ease.Linear);
            });

        });

    }

    /// <summary>
    /// Moves both doors from the -1169 and 1188 offsets back to zero, then hides the door panel.
    /// </summary>
    public void DoorOpenAnimation()
    {
        DoorPanel.gameObject.SetActive(true);
        UpDoor.anchoredPosition = Vector2.up * (-1169);
        DownDoor.anchoredPosition = Vector2.up * (1188);
        Color tempColor = Color.white;
        tempColor.a = 0;
        Light.color = tempColor;

        UpDoor.DOAnchorPosY(0, DoorCloseTime).SetEase(Ease.OutQuad);
        DownDoor.DOAnchorPosY(0, DoorCloseTime).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            DoorPanel.gameObject.SetActive(false);

        });
    }

    /// <summary>
    /// Saves the go button's rest position so GoBattleRoom can put it back after a shake, and loads
    /// the buff weights.
    /// </summary>
    private void Awake()
    {
        originPosi = btnTrf.anchoredPosition;
        InitWeightedArray();
    }

    public void GoBattleRoom()
    {
        // Stops any running shake and snaps the button back before a new check can shake it again.
        btnTrf.DOKill();
        btnTrf.anchoredPosition = originPosi;

        Singleton<SoundManager>.GetInstance.btnClick.Play();

        // With no hero able to fight, it shows a popup, shakes the button and plays the error
        // sound, and nothing else runs.
        if (AreaManager.GetInstance.flightArea.CanFightHeroCount() == 0)
        {
            Singleton<GlobalUIManager>.GetInstance.myPopUpTextPoolManager.PopObject().UpText(Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position, Singleton<LocaleManager>.GetInstance.GetValue("System.PopUpMessage.NeedHero"));
            btnTrf.DOShakeAnchorPos(0.5f, 32, 60);
            Singleton<SoundManager>.GetInstance.btnClickError.Play();
            return;
        }
        // The background switch waits for the delay from doorPanel.WaitTime().
        Invoke("BackGroundSet", Singleton<GameManager>.GetInstance.doorPanel.WaitTime());

        Singleton<GlobalUIManager>.GetInstance.birdPanel.ClearBirdPanel();

        Singleton<GameManager>.GetInstance.GoBattleRoomCor();

        Singleton<GameManager>.GetInstance.achievementsPanel.goAchievementSlot.Tracking();
        // Reports each flight-area hero to the achievements panel.
        for (int i = 0; i < AreaManager.GetInstance.flightArea.HaveHeroes.Count; i++)
        {
            HeroData tempHd = Singleton<DataManager>.GetInstance.myHaveHeroes[AreaManager.GetInstance.flightArea.HaveHeroes[i]];
            Singleton<GameManager>.GetInstance.achievementsPanel.EntryAchievementsInvoke(tempHd);
        }
    }

    /// <summary>
    /// The flag is set before GoBattleRoom, so the delayed BackGroundSet sees infinite mode.
    /// </summary>
    public void GoBattleRoomInfi()
    {
        Singleton<BattleManager>.GetInstance.isInfiMode = true;
        GoBattleRoom();
    }

    /// <summary>
    /// Turns off all backgrounds, then turns one on: earth 0's in infinite mode, or the target
    /// earth's otherwise, which also becomes BattleManager's TargetEarth.
    /// </summary>
    private void BackGroundSet()
    {
        if (Singleton<BattleManager>.GetInstance.isInfiMode)
        {
            Singleton<BattleManager>.GetInstance.AllBackGourndOff();
            stageEarths[0].stageBackGround.SetActive(true);
        }
        else
        {
            Singleton<BattleManager>.GetInstance.TargetEarth = stageEarths[targetIndex];
            Singleton<BattleManager>.GetInstance.AllBackGourndOff();
            stageEarths[targetIndex].stageBackGround.SetActive(true);
        }
    }

    /// <summary>
    /// Heroes get buff icons and enemies get only the level label.
    /// </summary>
    private void levelTextsSet()
    {
        HeroSetter.AllTextOn(levelTextPoolManager, true);
        EnemySetter.AllTextOn(levelTextPoolManager, false);
    }

    private void PmIconSet()
    {
        HeroSetter.AllPmIconOn(pmIconPoolManager, stageEarths[targetIndex].GetBattleFieldInformation());
    }

    /// <summary>
    /// Shows the disabled sprite with stringValue at alphaValue opacity.
    /// </summary>
    private void ButtonMakeContinue()
    {
        ButtonImg.sprite = disableSprite;
        ButtonText.text = stringValue;
        ButtonText.SetAlpha(alphaValue);
    }

    /// <summary>
    /// Splits the CSV rows into halves. Rows 1 to n/2 give good-buff weights and the next n/2 give
    /// bad-buff weights. With 10 rows, the arrays read rows "1"-"5" and "6"-"10". With 7 rows, each
    /// gets 3 and row 7 is never read.
    /// </summary>
    public void InitWeightedArray()
    {
        weightedArray1 = new int[statBuffCsvImporter.rowheaderKeyDic.Count/2];
        weightedArray2 = new int[statBuffCsvImporter.rowheaderKeyDic.Count / 2];
        for (int i = 0; i < weightedArray1.Length; i++)
        {
            // Row keys are 1-based strings; int.Parse throws if a cell is not an integer.
            weightedArray1[i] = int.Parse(statBuffCsvImporter.GetValue((i+1).ToString(),"가중치"));
        }
        for (int i = 0; i < weightedArray2.Length; i++)
        {
            weightedArray2[i] = int.Parse(statBuffCsvImporter.GetValue((weightedArray1.Length + i + 1).ToString(), "가중치"));
        }
    }

    /// <summary>
    /// Rerolls the buffs in the callback passed to showVideo.
    /// </summary>
    public void DoChangeBuffDataByAd()
    {
        MySingleton<MopubCommunicator>.Instance.loadVideo();
        MySingleton<MopubCommunicator>.Instance.showVideo(new MopubCallback(()=>
        {
            DoChangeBuffData();
        }));
    }

    /// <summary>
    /// Saves the current fight types and values, then rerolls both buffs. The loop keeps going
    /// while the two buffs share a fight type, or while CompareSame reports both as unchanged.
    /// Afterwards the hero texts and icons are rebuilt and faded in, and the stat panel is
    /// refreshed.
    /// </summary>
    private void DoChangeBuffData()
    {
        BattleFieldInformation bi = stageEarths[targetIndex].GetBattleFieldInformation();
        buffInfo bInfo1 = new buffInfo();
        bInfo1.buffValue = bi.GoodBuff.buffValue;
        bInfo1.fightType = bi.GoodBuff.fightType;

        buffInfo bInfo2 = new buffInfo();
        bInfo2.buffValue = bi.BadBuff.buffValue;
        bInfo2.fightType = bi.BadBuff.fightType;

        while (true)
        {
            SetBuff(bi.GoodBuff, weightedArray1, true);
            SetBuff(bi.BadBuff, weightedArray2, false);
            if(bi.GoodBuff.fightType == bi.BadBuff.fightType)
            {
                continue;
            }
            if(bi.GoodBuff.CompareSame(bInfo1) && bi.BadBuff.CompareSame(bInfo2))
            {
                continue;
            }
            break;
        }
        // The old texts are pushed before new ones are popped, so icons match the new buffs
        // without duplicates.
        HeroSetter.PushTexts();
        HeroSetter.AllTextOn(levelTextPoolManager, true);
        HeroSetter.AllFadeIn(transform);
        statPmPanel.StatPanelOn(bi);
    }

    /// <summary>
    /// Maps the two listed cell strings; any other value, including empty, becomes Tank.
    /// </summary>
    private FightType StringToFightType(string str)
    {
        if(str == "근딜")
        {
            return FightType.Warrior;
        }
        else if(str == "원딜")
        {
            return FightType.Ranger;
        }
        else
        {
            return FightType.Tank;
        }
    }

    /// <summary>
    /// Maps the two listed cell strings; any other value becomes HP.
    /// </summary>
    private StatType StringToStatType(string str)
    {
        if(str == "공격력")
        {
            return StatType.Atk;
        }
        else if(str == "공격속도")
        {
            return StatType.AtkSpeed;
        }
        else
        {
            return StatType.HP;
        }
    }

    /// <summary>
    /// Passes DoChangeBuffDataByAd to revivalPanel.ChangeStatByAD.
    /// </summary>
    public void StatChangeByAd()
    {
        Singleton<GlobalUIManager>.GetInstance.revivalPanel.ChangeStatByAD(DoChangeBuffDataByAd);
    }

    /// <summary>
    /// Writes a weighted-random row into buffInfo. Example: with 5 good rows, index 2 reads row "3"
    /// for a good buff and row "8" for a bad one.
    /// </summary>
    private void SetBuff(buffInfo buffInfo, int[] weightedArray, bool isGood)
    {
        int Weighted = MyExtensions.Weighted_random(weightedArray);
        // Bad buffs read their rows from the second half, past the good buffs' rows.
        string stringWeighted = (Weighted + 1 + (isGood ? 0 : weightedArray1.Length)).ToString();
        // The cell is a percentage: "15" becomes 0.15 for a good buff.
        if(isGood)
        {
            buffInfo.buffValue = float.Parse(statBuffCsvImporter.GetValue(stringWeighted, "변동값(%)"))/100;
        }
        else
        {
            // Bad buffs negate the same percentage, so "15" becomes -0.15.
            buffInfo.buffValue = -float.Parse(statBuffCsvImporter.GetValue(stringWeighted, "변동값(%)")) / 100;
        }
        buffInfo.fightType  = StringToFightType(statBuffCsvImporter.GetValue(stringWeighted, "대상"));
        buffInfo.statType = StringToStatType(statBuffCsvImporter.GetValue(stringWeighted, "변동스탯"));
    }
}
