/*
 * Base for pooled shop reward animations. GetItemAnimationPlay stores the goods, activates the
 * object and runs the subclass DoPlay. A click while isOn starts the subclass fade-out only once.
 * DisableObject hides the object and returns it to the ShopItemGetPanel pool.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ShopItemAnim : MonoBehaviour
{
  public ShopItemGetPanel myPoolManager;
  public RectTransform myTrf;
  public GameObject myObj;
  [HideInInspector]
  public GoodsInformation myItemInformation;
  [HideInInspector]
  public bool isOn;

  public abstract void DoPlay();

  public void DisableObject()
  {
    myObj.SetActive(false);
    myPoolManager.PushBigObject(this);
  }

  public void Click()
  {
    if (isOn)
    {
      isOn = false;
      FadeOutDirDiaGoldBox();
    }
  }

  public void GetItemAnimationPlay(GoodsInformation shopItemInformation)
  {
    isOn = true;
    this.gameObject.SetActive(true);
    this.myItemInformation = shopItemInformation;
    DoPlay();
  }

  public abstract void FadeOutDirDiaGoldBox();
}
