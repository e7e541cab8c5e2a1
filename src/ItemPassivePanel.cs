/*
 * Manages the item slots for either field or room items. isField picks both the owned item list
 * and the item definitions. MakeSlot, an inspector button, rebuilds one slot per definition, and
 * Init unlocks the owned ones.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class ItemPassivePanel : MonoBehaviour {
    public bool isField;
    public ItemCheckSlot sampleSlot;
    public List<ItemCheckSlot> itemPanelSlotList;
    public RectTransform ContentTrf;

    public List<int> GetItemList () {
        if (isField) {
            return Singleton<DataManager>.GetInstance.myFieldHaveItemNumberList;

        } else {
            return Singleton<DataManager>.GetInstance.myRoomHaveItemNumberList;
        }
    }
    public ItemData[] GetDictionary () {
        if (isField) {
            return Singleton<DataDictionary>.GetInstance.FieldItemDataDictionary;

        } else {
            return Singleton<DataDictionary>.GetInstance.RoomItemDataDictionary;
        }
    }

    public void Init () {
        for (int i = 0, count = GetItemList ().Count; i < count; i++) {
            // Owned item numbers are used directly as slot indices, which works because MakeSlot
            // gives slot i the index i.
            itemPanelSlotList[GetItemList ()[i]].SetUnLock ();
        }
    }

    [Button]
    public void MakeSlot () {
        // Counts down the old size while always removing element 0, so every old slot is
        // destroyed.
        for (int i = itemPanelSlotList.Count; i > 0; i--) {
            DestroyImmediate(itemPanelSlotList[0].gameObject);
            itemPanelSlotList.RemoveAt(0);
        }
        for (int i = 0; i < GetDictionary().Length; i++) {
            ItemCheckSlot tmpSlot = Instantiate(sampleSlot,ContentTrf);
            tmpSlot.SetSlotInformation (GetDictionary()[i]);
            itemPanelSlotList.Add (tmpSlot);
            tmpSlot.gameObject.SetActive (true);
            tmpSlot.index = i;

        }
    }

    [Button]
    public void DestroySkillIcons () {
        for (int i = 0,count = itemPanelSlotList.Count; i < count; i++) {
            DestroyImmediate( itemPanelSlotList[i].skillIcon.gameObject);
        }
    }
}
