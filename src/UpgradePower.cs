/*
 * Gives an upgrade's power at a level, using a geometric or an arithmetic sequence, or a table
 * loaded from CSV rows. The Manual table stays empty until GetManualValues has been called.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class UpgradePower
{
    public string Name;
    public BalanceCalculateType balanceCalculateType;
    [HideIf("balanceCalculateType", BalanceCalculateType.Manual)]
    public float Level1Value;
    [HideIf("balanceCalculateType", BalanceCalculateType.Manual)]
    public float CommonRatio;
    float[] ManualArray;

    /// <summary>
    /// Row i of the CSV becomes the value for level i + 1, read from its "Power" column.
    /// </summary>
    public void GetManualValues(List<Dictionary<string, object>> data)
    {
        ManualArray = new float[data.Count];
        for (int i = 0; i < data.Count; i++)
        {
            ManualArray[i] = float.Parse(data[i]["Power"].ToString());
        }
    }

    public float GetStat(int Level)
    {
        if (balanceCalculateType == BalanceCalculateType.GeometricSequence)
        {
            // Example: Level1Value 10 with ratio 1.5 gives 22.5 at level 3. The arithmetic branch
            // gives 10 + 1.5 × 2 = 13 instead.
            return Level1Value * Mathf.Pow(CommonRatio, Level - 1);
        }
        else if (balanceCalculateType == BalanceCalculateType.ArithmeticSequence)
        {
            return Level1Value + CommonRatio * (Level - 1);
        }
        else if (balanceCalculateType == BalanceCalculateType.Manual)
        {
            // Levels past the end of the table return 0.
            if (Level - 1 < ManualArray.Length)
            {
                return ManualArray[Level - 1];
            }
            return 0;
        }
        return 0;
    }
}
