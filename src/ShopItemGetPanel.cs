/*
 * Plays the reward animations for shop purchases. A single goods item is granted and shown at
 * once. For a package, the package is marked bought and all its goods are granted up front. Its
 * animations then play one by one, each fade-out calling CallNext. Animation objects share one
 * pool and are matched by runtime type.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

public class ShopItemGetPanel : SerializedMonoBehaviour
{
  public ShopPanel shopPanel;
  public RectTransform myTrf;
  private PackageInformation packageInformation;
  private bool isPackage;
  private int callIndex;

  public GoodsEnumShopItemDictionary poolObjectDic2;
  public List<ShopItemAnim> poolList;

  public void ShopItemListAnimCall(GoodsInformation goodsInformation)
  {
    isPackage = false;
    this.gameObject.SetActive(true);

    goodsInformation.DoGet();
    PopBigObject(goodsInformation.goodsEnum)
      .GetItemAnimationPlay(goodsInformation);

    Singleton<SoundManager>.GetInstance.GetSound.Play();
  }

  public void ShopItemListAnimCall(PackageInformation targetPackageInformation)
  {
    isPackage = true;
    targetPackageInformation.SetBuy(true);
    packageInformation = targetPackageInformation;

    for (int i = 0; i < packageInformation.goodsInformations.Length; i++)
    {
      packageInformation.goodsInformations[i].DoGet();
    }
    this.gameObject.SetActive(true);
    callIndex = 0;
    CallNext();
  }

  public void CallNext()
  {
    // For a single item, the first CallNext closes the panel. For a package, callIndex runs one
    // past the end, so the call after the last animation refreshes the special panel and closes.
    // With two goods, indices 0 and 1 play them and index 2 closes.
    if (isPackage)
    {
      if (callIndex < packageInformation.goodsInformations.Length)
      {
        Singleton<SoundManager>.GetInstance.GetSound.Play();
        PopBigObject(packageInformation.goodsInformations[callIndex].goodsEnum)
          .GetItemAnimationPlay(packageInformation.goodsInformations[callIndex]);
      }
      else
      {
        shopPanel.SpecialPanelRenewal();
        this.gameObject.SetActive(false);
      }
      callIndex++;
    }
    else
    {
      this.gameObject.SetActive(false);
    }
  }

  public ShopItemAnim PopBigObject(GoodsEnum goodsEnum)
  {
    ShopItemAnim returnObject = null;
    if (poolList.Count == 0)
    {
      returnObject = Instantiate(poolObjectDic2.GetValue(goodsEnum), myTrf);
    }
    else
    {
      int c = poolList.Count;
      for (int i = 0; i < c; i++)
      {
        // A pooled object is reused only if its class equals the prefab's class for this goods
        // kind, so goods kinds that use the same animator class share instances.
        if (poolList[i].GetType() == poolObjectDic2.GetValue(goodsEnum).GetType())
        {
          returnObject = poolList[i];
          poolList.RemoveAt(i);
          break;
        }
      }
      if (returnObject == null)
      {
        returnObject = Instantiate(poolObjectDic2.GetValue(goodsEnum), myTrf);
      }
    }

    return returnObject;
  }

  public void PushBigObject(ShopItemAnim pushedObject)
  {
    pushedObject.myTrf.SetParent(myTrf);
    poolList.Add(pushedObject);
  }
}
