/*
 * Shows one unit's face sprite on a pooled UI image, sized to the sprite, and returns the image to
 * its manager's pool when hidden.
 */
using UnityEngine;
using UnityEngine.UI;
public class HeadIconPool : MonoBehaviour
{
    public HeadIconPoolManager myPoolManager;
    public RectTransform myTrf;
    public GameObject myObj;
    public Image myImg;
    public void HeadIconOn(BattleUnit bu)
    {
        myObj.SetActive(true);
        // The sprite comes from the unit's data, which is also how the manager later finds this
        // icon again.
        myImg.sprite = GetHeadIcon(bu);
        myImg.SetNativeSize();
    }
    public Sprite GetHeadIcon(BattleUnit bu)
    {
        return bu.tmpData.faceIcon;
    }
    public void DisableObject()
    {
        // Hiding and returning to the pool happen here, but removal from the manager's active list
        // is left to the manager's own callers.
        myObj.SetActive(false);
        myPoolManager.PushObject(this);
    }
}
