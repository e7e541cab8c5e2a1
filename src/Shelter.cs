/*
 * Runs a panel that slides up to show stored heroes as preview figures in a grid, from which they
 * can be dragged into rooms. myHaveHeroes maps grid slots to hero data indices, with -1 marking a
 * freed slot, and is saved to ObscuredPrefs after every add or release. Previews come from an
 * internal pool and are tracked in shelterPreviews. Opening the panel rebuilds the previews, hides
 * the area upgrade buttons, mutes areas from index 1 up and, for a nonzero target, moves the
 * camera to that room; closing the panel undoes these steps.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using TMPro;

public class Shelter : MonoBehaviour
{
    public Transform myTrf;
    public ShelterPreview poolObject;
    private float OnPositionY;
    /// <summary>
    /// OnPositionY keeps its default of 0, so the panel slides between local y 0 when open and
    /// -22.08 when closed.
    /// </summary>
    private float OffPositionY = -22.08f;

    public bool isOn;
    public List<ShelterPreview> poolList;
    public List<int> myHaveHeroes;

    public GameObject[] ShelterButtonObjs;

    /// <summary>
    /// The same id goes to DoMute on open and to DoUnmute on close, which pairs the two calls.
    /// </summary>
    private string soundMuteId = "ShelterOn";
    public int targetIndex;

    public Transform AreaParentTrf;
    public RectTransform textsTrf;

    public float TargetRoomYPoistion = 7.268f;
    public float CameraMoveDur = 0.3f;

    #region 쉼터 미리보기 세팅 관련 Lists
    public List<ShelterPreview> shelterPreviews;
    
    Vector2 StartPosition = new Vector2(-5.2f, -2.74f);
    int XlimitLenght = 9;
    float XGap = 1.3f;
    float YGap = 1.5f;
    #endregion

    #region 쉼터 미리보기 PoolingList
    public ShelterPreview PopObject()
    {
        ShelterPreview poped;
        // An empty pool instantiates a new preview under this transform; otherwise the first
        // pooled preview is reused.
        if (poolList.Count == 0)
        {
            poped = Instantiate(poolObject);
            poped.myTrf.SetParent(myTrf);
        }
        else
        {
            poped = poolList[0];
            poolList.RemoveAt(0);
        }
        return poped;
    }
    public void PushObject(ShelterPreview pushedObject)
    {
        pushedObject.myTrf.SetParent(myTrf);
        poolList.Add(pushedObject);
    }
    #region LocalData 저장 로드
    public void SaveHaveHeroes()
    {
        // Storage is a count key plus one key per slot, and freed slots are stored as -1 as well.
        int n = myHaveHeroes.Count;
        ObscuredPrefs.SetInt("ShelterHeroCount", n);
        for (int i = 0; i < n; i++)
        {
            ObscuredPrefs.SetInt("Shelter." + i, myHaveHeroes[i]);
        }
    }
    public void LoadHaveHeroes()
    {
        // Appends to whatever the list already holds, so it expects a list that starts empty.
        int n = ObscuredPrefs.GetInt("ShelterHeroCount");
        for (int i = 0; i < n; i++)
        {
            myHaveHeroes.Add(ObscuredPrefs.GetInt("Shelter." + i));
        }
    }
    #endregion
    #endregion
    private void Awake()
    {
        myTrf.position = Vector2.up * OffPositionY;
    }

    #region 패널 ON/OFF
    public void ShelterPanelOn(int targetIndex)
    {
        GlobalUIManager.GetInstance.NewIconOff();
        isOn = true;
        this.gameObject.SetActive(true);
        myTrf.DOLocalMoveY(OnPositionY, 0.3f);

        // Previews are rebuilt on every open so they match the current list; a targetIndex of 0
        // leaves the camera where it is.
        PreviewErase();
        PreviewInit();
        this.targetIndex = targetIndex;
        if(targetIndex != 0)
            SetRoomTargetFromBottom(targetIndex);

        for (int i = 0; i < AreaManager.GetInstance.myAreas.Length; ++i)
        {
            AreaManager.GetInstance.myAreas[i].UpgradeUIButtonOff();
        }
        
        // The loop starts at index 1, so the first area keeps its sound while the panel is open.
        ShelterOnMute();
    }
    private void ShelterOnMute()
    {
        for (int i = 1; i < AreaManager.GetInstance.myAreas.Length; ++i)
        {
            AreaManager.GetInstance.myAreas[i].DoMute(soundMuteId);
        }
    }
    private void ShelterOffUnMute()
    {
        for (int i = 1; i < AreaManager.GetInstance.myAreas.Length; ++i)
        {
            AreaManager.GetInstance.myAreas[i].DoUnmute(soundMuteId);
        }
    }

    public void ShelterPanelOff()
    {
        isOn = false;
        // isOn is checked again in the callback, so reopening during the 0.3 s slide keeps the
        // panel active and its new previews in place.
        myTrf.DOLocalMoveY(OffPositionY, 0.3f).OnComplete(() =>
        {
            if (!isOn)
            {
                gameObject.SetActive(false);
                PreviewErase();
            }
        });
        ReturnRoomPosition();

        for (int i = 0; i < AreaManager.GetInstance.myAreas.Length; ++i)
        {
            AreaManager.GetInstance.myAreas[i].UpgradeUIButtonOn();
        }
        for (int i = 0; i < ShelterButtonObjs.Length; ++i)
        {
            ShelterButtonObjs[i].SetActive(true);
        }
        SoundManager.GetInstance.btnClick.Play();
        ShelterOffUnMute();
    }

    void SetRoomTargetFromBottom(int roomIndex)
    {
        targetIndex = roomIndex;
        Area targetArea = AreaManager.GetInstance.myAreas[roomIndex];

        // The room's height is taken relative to the area parent, and the camera settles
        // TargetRoomYPoistion below it, e.g. a room at 20 puts the camera at 12.732.
        float roomY = targetArea.myTrf.position.y - AreaParentTrf.position.y;
        GlobalUIManager.GetInstance.mainCamTrf.DOMoveY(roomY - TargetRoomYPoistion, CameraMoveDur);

        // The viewport offset between the world origin and the camera's new height, scaled by
        // 2208, moves the UI texts so they follow the camera.
        Vector3 viewportShift = Camera.main.WorldToViewportPoint(Vector3.zero) - 
            Camera.main.WorldToViewportPoint(Vector3.up * (roomY - TargetRoomYPoistion));
        textsTrf.DOAnchorPosY(viewportShift.y * 2208f, CameraMoveDur);
    }
    void ReturnRoomPosition()
    {
        GlobalUIManager.GetInstance.mainCamTrf.DOMoveY(0f, CameraMoveDur);
        textsTrf.DOAnchorPosY(0, CameraMoveDur);
    }
    public void SetBeforeRoom()
    {
        SoundManager.GetInstance.displaySwapSound.Play();
        // Stepping back from room 0 wraps to the last area, and SetNextRoom wraps from the last
        // area to 0.
        if (targetIndex - 1 < 0)
        {
            SetRoomTargetFromBottom(AreaManager.GetInstance.myAreas.Length - 1);
        }
        else
            SetRoomTargetFromBottom(targetIndex - 1);
    }
    public void SetNextRoom()
    {
        SoundManager.GetInstance.displaySwapSound.Play();
        if (targetIndex + 1 >= AreaManager.GetInstance.myAreas.Length)
        {
            SetRoomTargetFromBottom(0);
        }
        else
            SetRoomTargetFromBottom(targetIndex + 1);
    }
    #endregion

    #region 쉼터 미리보기 관련
    /// <summary>
    /// slotIndex counts every slot, including gaps and skipped heroes, so each hero keeps its grid
    /// cell.
    /// </summary>
    public void PreviewInit()
    {
        // E.g. for [4, -1, 7] where only hero 7 is in InDictionary, hero 7 is drawn in cell 2 and
        // cells 0 and 1 stay empty.
        int n = myHaveHeroes.Count;
        int slotIndex = 0;
        for (int i = 0; i < n; i++)
        {
            if (myHaveHeroes[i] != -1)
            {
                HeroData tHero = DataManager.GetInstance.myHaveHeroes[myHaveHeroes[i]];
                if (tHero.myState != HeroRoomState.InDictionary)
                {
                    slotIndex++;
                    continue;
                }
                ShelterPreview tmp = PreviewVisualAdd(myHaveHeroes[i]);

                SetPreviewPosition(tmp, slotIndex);
            }
            slotIndex++;
        }
    }
    private void SetPreviewPosition(ShelterPreview targetPreview, int j)
    {
        // Cell j sits at column j % 9 and row j / 9, so j = 10 lands at StartPosition + (1.3,
        // -1.5).
        int XlimitCheck = j % XlimitLenght;
        int yLimitCheck = j / XlimitLenght;
        float targetXposition = XGap * XlimitCheck;
        float targetYposition = YGap * yLimitCheck;

        targetPreview.myTrf.localPosition = StartPosition + new Vector2(targetXposition, -targetYposition);
        targetPreview.myObj.SetActive(true);
        targetPreview.doorInMalpoong.gameObject.SetActive(false);
    }
    public void PreviewErase()
    {
        int n = shelterPreviews.Count;
        for (int i = 0; i < n; ++i)
        {
            // Always removes element 0, n times, which empties the list while DisableObject
            // returns each preview to the pool.
            shelterPreviews[0].DisableObject();
            shelterPreviews.RemoveAt(0);
        }
    }
    public ShelterPreview PreviewVisualAdd(int heroSlotNumber)
    {
        ShelterPreview tmp;
        tmp = PopObject();
        tmp.SetPreview(heroSlotNumber);
        shelterPreviews.Add(tmp);
        return tmp;
    }
    public ShelterPreview PreviewAddByFinger(int heroSlotNumber)
    {
        ShelterPreview tmp;
        tmp = PopObject();
        tmp.SetPreview(heroSlotNumber);
        shelterPreviews.Add(tmp);

        // The preview goes to the slot the hero actually took, which may be a reused gap rather
        // than the end.
        int addX = AddHeroToShelter(heroSlotNumber);
        SetPreviewPosition(tmp, addX);

        return tmp;
    }
    public int AddHeroToShelter(int heroSlotNumber)
    {
        int n = myHaveHeroes.Count;
        int checkdX = n;

        for (int i = 0; i < n; ++i)
        {
            // The first -1 gap is filled, if there is one, before appending; e.g. [3, -1, 5] puts
            // the new hero at index 1.
            if (myHaveHeroes[i] == -1)
            {
                checkdX = i;
                break;
            }
        }
        if (checkdX == n)
            myHaveHeroes.Add(heroSlotNumber);
        else
            myHaveHeroes[checkdX] = heroSlotNumber;

        SaveHaveHeroes();

        return checkdX;
    }
    public int ReleaseHero(int heroSlotNumber)
    {

        int n = myHaveHeroes.Count;
        int checkX = 0;
        // checkX starts at 0 and ends at the last matching index.
        for (int i = 0; i < n; ++i)
        {
            if (myHaveHeroes[i] == heroSlotNumber)
            {
                checkX = i;
            }
        }
        // Only the last slot is removed; a slot in the middle becomes -1, so later heroes keep
        // their grid cells, e.g. releasing 3 from [3, 5] gives [-1, 5].
        if (checkX == n - 1)
        {
            myHaveHeroes.RemoveAt(n - 1);
        }
        else
            myHaveHeroes[checkX] = -1;

        SaveHaveHeroes();
        return checkX;
    }
    public void DoInsert(RoomHeroes roomHero)
    {
        ShelterPreview tmp = PreviewAddByFinger(roomHero.myHeroHaveDataNumber);
        // The preview stays hidden while the room hero flies to its cell over 0.3 s, and it
        // appears on arrival only if the panel is still open.
        tmp.myObj.SetActive(false);
        roomHero.myTrf.DOMove(tmp.myTrf.position, 0.3f).OnComplete(() =>
        {
            roomHero.PushThis();
            if (isOn)
            {
                tmp.myObj.SetActive(true);
                tmp.doorInMalpoong.gameObject.SetActive(false);
            }
            else
            {
                tmp.myObj.SetActive(false);
            }
        });
    }
    public ShelterPreview GetTargetPreview(int slotNumber)
    {
        int n = shelterPreviews.Count;
        for (int i = 0; i < n; ++i)
        {
            if (shelterPreviews[i].mySlotNumber == slotNumber)
                return shelterPreviews[i];
        }
        // With no match this falls back to the first preview; an empty list makes the indexer
        // throw.
        return shelterPreviews[0];
    }
    #endregion
}
