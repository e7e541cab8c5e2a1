/*
 * Gives an upgrade's price at a level, with the same geometric, arithmetic or CSV-table options as
 * the power entries. Loading the CSV also sets MaxLevel to the number of rows.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class UpgradePriceByGS
{
    public string Name;
    public BalanceCalculateType balanceCalculateType;
    [HideIf("balanceCalculateType", BalanceCalculateType.Manual)]
    public float Level1Value;
    [HideIf("balanceCalculateType", BalanceCalculateType.Manual)]
    public float CommonRatio;
    float[] ManualArray;
    public int MaxLevel = -1;

    public void GetManualValues(List<Dictionary<string, object>> data)
    {
        int count = data.Count;
        ManualArray = new float[count];
        // The row count becomes the maximum level, so a 20-row table caps the upgrade at level 20.
        MaxLevel = count;
        for (int i = 0; i < data.Count; i++)
        {
            ManualArray[i] = float.Parse(data[i]["Price"].ToString());
        }
    }

    public float GetStat(int Level)
    {
        if (balanceCalculateType == BalanceCalculateType.GeometricSequence)
        {
            return Level1Value * Mathf.Pow(CommonRatio, Level - 1);
        }
        else if (balanceCalculateType == BalanceCalculateType.ArithmeticSequence)
        {
            return Level1Value + CommonRatio * (Level - 1);
        }
        else if (balanceCalculateType == BalanceCalculateType.Manual)
        {
            // Level is 1-based, so level 1 reads the first row, taken from the "Price" column.
            return ManualArray[Level - 1];
        }
        return 0;
    }
}
