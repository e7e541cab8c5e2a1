/*
 * Tracks one owned rune slot: which rune it holds and which hero slot wears it, with -1 meaning
 * none. Every change is saved to ObscuredPrefs under keys built from the slot number. LoadData
 * restores those values, and the rune data itself is looked up in DataDictionary.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Sirenix.OdinInspector;

[Serializable]
public class StringAndFloat
{
    public string stringValue;
    public float floatValue;
}

[Serializable]
public class RuneHaveData
{
    public int RuneSlotNumber = -1;
    public int runeNumber = -1;
    public int heroSlotNumber = -1;

    public RuneData GetRuneData()
    {
        return DataDictionary.GetInstance.RuneDataDictionary[runeNumber];
    }

    /// <summary>
    /// A newly placed rune starts unequipped.
    /// </summary>
    public void SetNewRune(int index)
    {
        runeNumber = index;
        heroSlotNumber = -1;

        SaveData();
    }

    public void SaveData()
    {
        // heroSlotNumber is stored under the key ending ".RuneAmount", and LoadData reads it back
        // from that same key.
        ObscuredPrefs.SetInt("MyHaveRuneInfo." + RuneSlotNumber + ".RuneNumber", runeNumber);
        ObscuredPrefs.SetInt("MyHaveRuneInfo." + RuneSlotNumber + ".RuneAmount", heroSlotNumber);

    }

    public void LoadData(int Index)
    {
        RuneSlotNumber = Index;

        // Unsaved keys read as -1, so a fresh slot loads empty and on no hero.
        runeNumber = ObscuredPrefs.GetInt("MyHaveRuneInfo." + Index + ".RuneNumber", -1);
        heroSlotNumber = ObscuredPrefs.GetInt("MyHaveRuneInfo." + Index + ".RuneAmount", -1);


    }

    /// <summary>
    /// If the rune is already worn, it is first taken off that hero and then assigned to the new
    /// slot.
    /// </summary>
    public void SetHeroSlotNumber(int targetNumber)
    {

        if (heroSlotNumber != -1)
        {
            Singleton<DataManager>.GetInstance.myHaveHeroes[heroSlotNumber].TakeOffRune(this);
        }


        heroSlotNumber = targetNumber;

        SaveData();
    }
}
