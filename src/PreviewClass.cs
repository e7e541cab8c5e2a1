/*
 * Serializable container that holds one list of BattleUnit values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class PreviewClass
{
    public List<BattleUnit> battleUnitLists;
}
