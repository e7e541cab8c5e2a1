/*
 * Computes formation slots for tanks, warriors and rangers in three columns and hands them out one
 * at a time. Set the counts, call the Make methods to build each column, then call the Get methods
 * once per unit; Clear resets counts and indexes for the next layout. Tanks sit at XFirstPosition,
 * warriors one XGap further and rangers two XGaps further. Each column spreads its units evenly
 * across YLength centered on YCenter.
 */
using System;
using UnityEngine;

[Serializable]
public class PositionSetter
{
    public float YLength = 100;

    public float YCenter = -110;

    public float XGap;

    public float XFirstPosition;
    public int RangerCount;
    public int WarriorCount;
    public int TankCount;

    Vector2[] tankPositionArray;
    Vector2[] rangerPositionArray;
    Vector2[] warriorPositionArray;
    public int RangerIndex;
    public int WarriorIndex;
    public int TankIndex;

    public void MakeRangerPositionArray()
    {
        // With a zero count the method returns early and keeps any previously built array.
        if (RangerCount == 0)
            return;
        rangerPositionArray = new Vector2[RangerCount];

        // Top edge of the band; each unit gets the center of its slice, so YLength 100, YCenter
        // -110 and 2 units give y -85 and -135.
        float yAdd = YCenter + YLength / 2;
        float EachLength = YLength / RangerCount;

        for (int i = 0; i < RangerCount; i++)
        {
            rangerPositionArray[i] = new Vector2(XFirstPosition + XGap * 2, yAdd - EachLength / 2 - i * EachLength);
        }
    }

    public void MakeWarriorPositionArray()
    {
        if (WarriorCount == 0)
            return;
        warriorPositionArray = new Vector2[WarriorCount];

        float yAdd = YCenter + YLength / 2;

        float EachLength = YLength / WarriorCount;
        for (int i = 0; i < WarriorCount; i++)
        {
            warriorPositionArray[i] = new Vector2(XFirstPosition + XGap, yAdd - EachLength / 2 - i * EachLength);
        }
    }

    public void MakeTankPositionArray()
    {
        if (TankCount == 0)
            return;

        tankPositionArray = new Vector2[TankCount];

        float yAdd = YCenter + YLength / 2;
        float EachLength = YLength / TankCount;
        for (int i = 0; i < TankCount; i++)
        {
            tankPositionArray[i] = new Vector2(XFirstPosition, yAdd - EachLength / 2 - i * EachLength);
        }
    }
    /// <summary>
    /// Returns the next slot and advances the index; calling more times than TankCount runs past
    /// the array.
    /// </summary>
    public Vector2 GetNowTankPosition()
    {
        return tankPositionArray[TankIndex++];
    }

    public Vector2 GetNowWarriorPosition()
    {
        return warriorPositionArray[WarriorIndex++];
    }

    public Vector2 GetNowRangerPosition()
    {
        return rangerPositionArray[RangerIndex++];
    }

    /// <summary>
    /// Arrays are not rebuilt here; the Make methods must be called again after the counts are set.
    /// </summary>
    public void Clear()
    {
        RangerCount = 0;
        WarriorCount = 0;
        TankCount = 0;
        RangerIndex = 0;
        WarriorIndex = 0;
        TankIndex = 0;
    }
}
