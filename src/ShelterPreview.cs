/*
 * One draggable hero figure in the shelter grid. SetPreview copies the hero's animator and offsets
 * from its room pool, and a click opens the hero's info unless a drag is in progress. A drag
 * follows the pointer within the room bounds and opens the door bubble at local y 5 or above.
 * Releasing there sends the hero to the shelter's targeted room if that room has space; otherwise
 * the figure slides back to where the drag began.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ShelterPreview : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    public Shelter myPoolManager;
    public GameObject myObj;
    public Transform myTrf;
    public BoxCollider2D myCol;
    public Transform pivotTrf;
    public Transform heroTrf;
    public Animator myAnim;
    public Malpoong doorInMalpoong;
    public int mySlotNumber;
    bool isDragOn;
    private Vector3 startPosition;
    private Vector3 pivotPosition;
    public void DisableObject()
    {
        // Tweens are stopped before pooling, so a pending slide-back cannot move the figure after
        // it is reused.
        myTrf.DOKill(false);
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
    public void SetPreview(int heroSlotNumber)
    {
        HeroData myData = DataManager.GetInstance.myHaveHeroes[heroSlotNumber];
        HeroBasicData tData = DataDictionary.GetInstance.HeroDataDictionary[myData.myUniqueHeroNumber];
        RoomHeroes tHero = AreaManager.GetInstance.myRoomHeroes[myData.myUniqueHeroNumber].poolObject;
        // The animator and the pivot and body offsets come from the poolObject of this hero's room
        // pool, so the figure matches the hero as it looks in a room.
        myAnim.runtimeAnimatorController = tHero.HeroAnimator.runtimeAnimatorController;
        pivotTrf.localPosition = tHero.HeroTrf.localPosition;
        heroTrf.localPosition = tHero.HeroInTrf.localPosition;
        mySlotNumber = heroSlotNumber;
        myAnim.Play("Idle");
        // Turned on again here because a reused preview may have been pooled during a slide-back,
        // while its collider was off.
        myCol.enabled = true;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isDragOn)
        {
            GlobalUIManager.GetInstance.UnitInformationOn(mySlotNumber, true);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDragOn = true;
        startPosition = myTrf.localPosition;
    }
    public void OnDrag(PointerEventData eventData)
    {
        // pivotPosition keeps the grab offset, so the figure does not jump under the pointer, and
        // z stays at the figure's own depth.
        Vector3 tmp = Camera.main.ScreenToWorldPoint(eventData.position) +
            pivotPosition;
        tmp.z = myTrf.position.z;

        if (tmp.x > AreaManager.GetInstance.maxRoomPosition.x)
        {
            tmp.x = AreaManager.GetInstance.maxRoomPosition.x;
        }
        else if (tmp.x < AreaManager.GetInstance.minRoomPosition.x)
        {
            tmp.x = AreaManager.GetInstance.minRoomPosition.x;
        }

        // The vertical bounds are shifted by the camera's y, which may have moved to the targeted
        // room.
        if (tmp.y > AreaManager.GetInstance.maxRoomPosition.y + GlobalUIManager.GetInstance.mainCamTrf.position.y)
        {
            tmp.y = AreaManager.GetInstance.maxRoomPosition.y + GlobalUIManager.GetInstance.mainCamTrf.position.y;
        }
        else if (tmp.y < AreaManager.GetInstance.minRoomPosition.y + GlobalUIManager.GetInstance.mainCamTrf.position.y)
        {
            tmp.y = AreaManager.GetInstance.minRoomPosition.y + GlobalUIManager.GetInstance.mainCamTrf.position.y;
        }
        myTrf.position = tmp;
        // The bubble is toggled only when the figure crosses y 5, so Open is not replayed on every
        // drag event.
        if (myTrf.localPosition.y >= 5f)
        {
            if (!doorInMalpoong.isMalpoongOn)
            {
                doorInMalpoong.OnMalpoong();
            }
        }
        else
        {
            if (doorInMalpoong.isMalpoongOn)
                doorInMalpoong.OffMalpoong();
        }

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isDragOn)
        {
            doorInMalpoong.OffMalpoong();
            isDragOn = false;
            Vector3 tmp = myTrf.localPosition;
            if (tmp.y >= 5f)
            {
                // The drop point is worked out again from the release position with the same grab
                // offset, and becomes the room hero's target.
                Vector3 touchPosition = Camera.main.ScreenToWorldPoint(eventData.position) +pivotPosition;
                touchPosition.z = myTrf.position.z;
                SendRoom(touchPosition);
            }
            else
            {
                ReturnToOriginPosition();
            }
        }
    }
    #region 인벤토리로 되돌아가기, 쉼터에서 돌아가기
    private void ReturnToOriginPosition()
    {
        // The collider is off during the 0.3 s slide-back so the figure cannot be grabbed
        // mid-tween, and it comes back on when the slide ends.
        myCol.enabled = false;
        myTrf.DOLocalMove(startPosition, 0.3f).OnComplete(() => myCol.enabled = true);
    }

    #endregion

    public void OnPointerDown(PointerEventData eventData)
    {
        // Offset from the point under the pointer to the figure's origin, added to the pointer
        // position while dragging and on drop.
        pivotPosition = this.transform.position - eventData.pointerCurrentRaycast.worldPosition;
    }

    public void SendRoom(Vector3 touchPosition)
    {
        // The room is the one the shelter currently targets, not the place where the figure is
        // dropped.
        Area targetArea = AreaManager.GetInstance.myAreas[myPoolManager.targetIndex];
        // 방이 꽉차있다면
        if (targetArea.CheckFull())
        {
            PopUpText tmpText = GlobalUIManager.GetInstance.myPopUpTextPoolManager.PopObject();
            tmpText.UpText(targetArea.myTrf.position, LocaleManager.GetInstance.GetValue("System.PopUpMessage.RoomFull"));

            ReturnToOriginPosition();
        }
        else
        {
            // The new state is saved first, then the hero is spawned from its room pool at the
            // drop point, and the preview leaves the list, frees its slot and returns to the pool.
            HeroData myHero = DataManager.GetInstance.myHaveHeroes[mySlotNumber];
            myHero.myState = targetArea.inthisAreaHeroState;
            myHero.SaveMyState();

            RoomHeroes myRoomHero = AreaManager.GetInstance.myRoomHeroes[myHero.myUniqueHeroNumber].PopObject();
            myRoomHero.Init(mySlotNumber);
            myRoomHero.LoadRoomTargetPosi(touchPosition);
            myRoomHero.SetHPGage();
            myPoolManager.shelterPreviews.Remove(this);
            myPoolManager.ReleaseHero(mySlotNumber);

            DisableObject();
        }
    }
}
