/*
 * Runs the room upgrade overlay. Opening it for a room index tweens the camera and the room labels
 * so that room sits at a fixed height, shows the matching RoomUpgradePanelMaker, hides the area
 * and shelter buttons and mutes every other area. Next and previous step through the rooms with
 * wrap-around: they slide the old panel out and the new one in, and move the mute to the new room.
 * Closing reverses the camera, buttons and mutes, and the panel deactivates after its slide unless
 * it was reopened in the meantime. TargetAreas and UpgradePanels are read with the same index.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;

public class UpgradePanel : MonoBehaviour
{
    public RectTransform myTrf;
    /// <summary>
    /// Every mute and unmute call here uses this id, so UnMuteAll undoes only these changes.
    /// </summary>
    private string muteIdentifier = "UpgradeUIOn";
    public RectTransform textsTrf;
    public Transform AreaParentTrf;
    public Area[] TargetAreas;
    public RoomUpgradePanelMaker[] UpgradePanels;
    public Vector2 UpgradePanelCenterPosition = new Vector2(0, -297);
    /// <summary>
    /// Index of the room currently shown; SetRoomTargetFromBottom sets it, and the next and
    /// previous methods step it.
    /// </summary>
    private int targetIndex;
    public float TargetRoomYPoistion = 7.268f;
    public float CameraMoveDur = 0.3f;

    public int[] PetDias;
    public IntSaver PetBuyCount;

    public void AddPetBuyCount()
    {
        PetBuyCount.PlusValue(1);
    }

    public int GetPetPrice()
    {
        // The saved buy count selects the price, so it must stay below PetDias.Length for the
        // lookup to succeed.
        return PetDias[PetBuyCount.GetValue()];
    }

    /// <summary>
    /// Set before opening and cleared before closing; the close tween reads it and skips
    /// deactivation if the panel was reopened.
    /// </summary>
    public bool isUpgradePanelOn;

    /// <summary>
    /// Passing -1, or any value outside the range, mutes every area.
    /// </summary>
    public void MuteAll(int withoutIndex)
    {
        for (int i = 0; i < TargetAreas.Length; i++)
        {
            if (i != withoutIndex)
                TargetAreas[i].DoMute(muteIdentifier);
        }
    }

    public void UnMuteAll()
    {
        for (int i = 0; i < TargetAreas.Length; i++)
        {
            TargetAreas[i].DoUnmute(muteIdentifier);
        }
    }

    public void MuteAndUnmute(int muteIndex, int UnmuteIndex)
    {
        TargetAreas[muteIndex].DoMute(muteIdentifier);
        TargetAreas[UnmuteIndex].DoUnmute(muteIdentifier);
    }

    public void UpgradeUIOn(int i)
    {
        isUpgradePanelOn = true;
        this.gameObject.SetActive(true);
        SetRoomTargetFromBottom(i);
        TargetPanelOn(i);
        // The panel starts 2208 units below and rises to y = 0 over CameraMoveDur.
        myTrf.anchoredPosition = Vector2.up * -2208;
        myTrf.DOAnchorPosY(0, CameraMoveDur);

        for (int j = 0; j < TargetAreas.Length; j++)
        {
            TargetAreas[j].UpgradeUIButtonOff();
        }

        for (int j = 0; j < AreaManager.GetInstance.myShelter.ShelterButtonObjs.Length; j++)
        {
            AreaManager.GetInstance.myShelter.ShelterButtonObjs[j].SetActive(false);
        }
        // Every room except the one being upgraded is muted under muteIdentifier.
        MuteAll(i);
        Singleton<SoundManager>.GetInstance.btnClick.Play();
    }

    public void UpgradeUIOff()
    {
        isUpgradePanelOn = false;
        ReturnRoomPosition();
        for (int i = 0; i < TargetAreas.Length; i++)
        {
            TargetAreas[i].UpgradeUIButtonOn();
        }
        for (int i = 0; i < AreaManager.GetInstance.myShelter.ShelterButtonObjs.Length; i++)
        {
            AreaManager.GetInstance.myShelter.ShelterButtonObjs[i].SetActive(true);
        }

        // Deactivation waits for the slide to finish and is skipped if UpgradeUIOn ran in the
        // meantime.
        myTrf.DOAnchorPosY(-2208, CameraMoveDur).OnComplete(() =>
        {
            if (!isUpgradePanelOn)
            {
                this.gameObject.SetActive(false);
                TargetPanelOn(-1);
            }
        });
        UnMuteAll();
        Singleton<SoundManager>.GetInstance.btnClick.Play();
    }

    /// <summary>
    /// -1 hides every upgrade panel; any other index must be a valid UpgradePanels index.
    /// </summary>
    public void TargetPanelOn(int index)
    {
        for (int i = 0; i < UpgradePanels.Length; i++)
        {
            UpgradePanels[i].gameObject.SetActive(false);
        }
        if (index != -1)
        {
            UpgradePanels[index].gameObject.SetActive(true);
            UpgradePanels[index].LevelGageSetting();
            UpgradePanels[index].myTrf.anchoredPosition = UpgradePanelCenterPosition;
        }
    }
    private void SetRoomTargetFromBottom(int i)
    {
        targetIndex = i;
        Area targetArea = TargetAreas[i];
        // Room height is measured from the areas' parent, and the camera goes to that height minus
        // TargetRoomYPoistion.
        float targetCamMoveDist = targetArea.myTrf.position.y - AreaParentTrf.position.y;
        GlobalUIManager.GetInstance.mainCamTrf.DOMoveY(targetCamMoveDist - TargetRoomYPoistion, CameraMoveDur);
        {
            // Converts the camera shift into a viewport fraction. Example: if the target point
            // sits 0.25 of the viewport above the origin, localPointer.y is -0.25 and the labels
            // slide to -552, in step with the camera move.
            Vector3 localPointer = Camera.main.WorldToViewportPoint(new Vector3(0, 0, 0)) - Camera.main.WorldToViewportPoint(new Vector3(0, targetCamMoveDist - TargetRoomYPoistion, 0));
            textsTrf.DOAnchorPosY(localPointer.y * 2208, CameraMoveDur);
        }

    }

    private void ReturnRoomPosition()
    {
        GlobalUIManager.GetInstance.mainCamTrf.DOMoveY(0, CameraMoveDur);
        textsTrf.DOAnchorPosY(0, CameraMoveDur);
    }
    public void SetNextTarget()
    {
        RoomUpgradePanelMaker oldPanel = UpgradePanels[targetIndex];
        // The old panel is deactivated only if it is no longer the target when its slide ends, so
        // stepping back to it in time keeps it visible.
        oldPanel.myTrf.DOAnchorPosX(1242, CameraMoveDur).OnComplete(() =>
        {
            if (UpgradePanels[targetIndex] != oldPanel)
                oldPanel.gameObject.SetActive(false);
        });
        int before = targetIndex;
        // Wraps from the last room to 0; with three rooms the order is 0, 1, 2, 0.
        if (targetIndex + 1 >= TargetAreas.Length)
        {
            targetIndex = 0;
        }
        else
        {
            targetIndex++;
        }
        UpgradePanels[targetIndex].gameObject.SetActive(true);
        // The incoming panel starts one width to the left and slides to x = 0.
        UpgradePanels[targetIndex].myTrf.anchoredPosition = new Vector2(-1242, -297);
        UpgradePanels[targetIndex].myTrf.DOAnchorPosX(0, CameraMoveDur);
        UpgradePanels[targetIndex].LevelGageSetting();
        SetRoomTargetFromBottom(targetIndex);
        Singleton<SoundManager>.GetInstance.displaySwapSound.Play();
        // Mutes the room that was left and unmutes the new one; with a single room both indices
        // match, so it ends unmuted.
        MuteAndUnmute(before, targetIndex);
    }

    public void SetBeforeTarget()
    {
        RoomUpgradePanelMaker oldPanel = UpgradePanels[targetIndex];
        oldPanel.myTrf.DOAnchorPosX(-1242, CameraMoveDur).OnComplete(() =>
        {

            if (UpgradePanels[targetIndex] != oldPanel)
                oldPanel.gameObject.SetActive(false);
        });
        int before = targetIndex;
        // Wraps from 0 to the last room, TargetAreas.Length - 1.
        if (targetIndex - 1 >= 0)
        {
            targetIndex--;
        }
        else
        {
            targetIndex = TargetAreas.Length - 1;
        }
        UpgradePanels[targetIndex].gameObject.SetActive(true);
        UpgradePanels[targetIndex].myTrf.anchoredPosition = new Vector2(1242, -297);
        UpgradePanels[targetIndex].myTrf.DOAnchorPosX(0, CameraMoveDur);
        UpgradePanels[targetIndex].LevelGageSetting();
        SetRoomTargetFromBottom(targetIndex);
        Singleton<SoundManager>.GetInstance.displaySwapSound.Play();
        MuteAndUnmute(before, targetIndex);
    }

    /// <summary>
    /// Inspector button that turns off raycastTarget on every child Image and Text, inactive ones
    /// included, unless the same object has a Button; it then prints both counts.
    /// </summary>
    [Button]
    private void RaycastOffer()
    {
        Image[] images = GetComponentsInChildren<Image>(true);
        Text[] texts = GetComponentsInChildren<Text>(true);
        print(images.Length + " " + texts.Length);
        for (int i = 0; i < images.Length; i++)
        {
            if (!images[i].GetComponent<Button>())
                images[i].raycastTarget = false;
        }
        for (int i = 0; i < texts.Length; i++)
        {
            if (!texts[i].GetComponent<Button>())
                texts[i].raycastTarget = false;
        }
    }
}
