/*
 * Maps each goods kind to the shop animation prefab that shows it. The lookup is built lazily from
 * the serialized pair array on the first GetValue call.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GoodsEnumShopItemDictionary
{
  Dictionary<GoodsEnum, ShopItemAnim> goodsEnumShopItemAnimDictionary;

  public GoodsEnumShopItemAnimPair[] goodsEnumShopItemAnimPairs;

  public ShopItemAnim GetValue(GoodsEnum goodsEnum)
  {
    if (goodsEnumShopItemAnimDictionary == null)
    {
      goodsEnumShopItemAnimDictionary = new Dictionary<GoodsEnum, ShopItemAnim>();

      // Duplicate goodsEnum entries make Add throw. Pairs changed after the first call are never
      // seen.
      for (int i = 0; i < goodsEnumShopItemAnimPairs.Length; i++)
      {
        goodsEnumShopItemAnimDictionary.Add(goodsEnumShopItemAnimPairs[i].goodsEnum,
         goodsEnumShopItemAnimPairs[i].shopItemAnim);
      }
    }

    return goodsEnumShopItemAnimDictionary[goodsEnum];
  }
}
