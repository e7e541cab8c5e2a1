/*
 * Serializable record of a shop item's category, value and index, all set together by the
 * constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopItemInformation
{
  public ItemCategory itemCategory;
  public int Value;
  public int myIndex;

  public ShopItemInformation(ItemCategory itemCategory, int Value, int myIndex)
  {
    this.itemCategory = itemCategory;
    this.Value = Value;
    this.myIndex = myIndex;
  }
}
