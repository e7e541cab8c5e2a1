/*
 * Looks up the icon and label for a stat type: the first GetValue call copies the serialized pairs
 * into a dictionary, and every call then reads from it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StatTypeStatInformationDictionary
{
    /// <summary>
    /// Stays null until that first call; once built, later changes to the pairs array are ignored.
    /// </summary>
    Dictionary<StatType, StatInformation> statTypeStatInformationDictionary;

    public StatTypeStatInformationPair[] statTypeStatInformationPairs;

    public StatInformation GetValue(StatType statType)
    {
        if (statTypeStatInformationDictionary == null)
        {
            statTypeStatInformationDictionary = new Dictionary<StatType, StatInformation>();

            for (int i = 0; i < statTypeStatInformationPairs.Length; i++)
            {
                // A duplicate statType throws here.
                statTypeStatInformationDictionary.Add(statTypeStatInformationPairs[i].statType,
                 statTypeStatInformationPairs[i].statInformation);
            }
        }

        // A stat type with no pair throws KeyNotFoundException.
        return statTypeStatInformationDictionary[statType];
    }
}
