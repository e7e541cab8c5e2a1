/*
 * Maps fight types to sprites through a dictionary built lazily from the serialized pairs on the
 * first GetValue call; later calls read only the dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FightTypeSpriteDictionary
{
    /// <summary>
    /// Built once, so later edits to the pairs array are not seen.
    /// </summary>
    Dictionary<FightType, Sprite> fightTypeSpriteDictionary;

    public FightTypeSpritePair[] fightTypeSpritePairs;

    public Sprite GetValue(FightType fightType)
    {
        if (fightTypeSpriteDictionary == null)
        {
            fightTypeSpriteDictionary = new Dictionary<FightType, Sprite>();

            for (int i = 0; i < fightTypeSpritePairs.Length; i++)
            {
                // A duplicate fightType throws here.
                fightTypeSpriteDictionary.Add(fightTypeSpritePairs[i].fightType, fightTypeSpritePairs[i].sprite);
            }
        }

        // A fight type with no pair throws KeyNotFoundException.
        return fightTypeSpriteDictionary[fightType];
    }
}
