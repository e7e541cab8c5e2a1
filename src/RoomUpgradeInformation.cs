/*
 * One level-gated room upgrade step. It has Unity events and upgrade objects that Area switches on
 * once its level reaches targetLevel, and it orders steps by that level. UseInvoke only changes
 * which fields the Odin inspector shows.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class RoomUpgradeInformation : IComparable<RoomUpgradeInformation>
{
    public bool UseInvoke;

    public int targetLevel;

    [ShowIf("UseInvoke", true)]
    public UnityEvent changeEvent;
    [ShowIf("UseInvoke", true)]
    public UnityEvent changeEventDir;

    [HideIf("UseInvoke", true)]
    public UpgradeObject[] myUpgradeObject;

    /// <summary>
    /// Starts true, and both On methods set it. Area.AddRoomUpgradeState fires only steps where it
    /// is false.
    /// </summary>
    public bool isOn = true;

    /// <summary>
    /// Orders steps by ascending targetLevel, for example 2 against 5 gives -1. Equal levels
    /// compare as 0.
    /// </summary>
    public int CompareTo(RoomUpgradeInformation obj)
    {
        if (obj.targetLevel > targetLevel)
        {
            return -1;
        }
        else if (obj.targetLevel < targetLevel)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Marks the step applied and forwards ObjectOn to every upgrade object, used on load.
    /// ObjectOnDir is the variant used when the level is raised.
    /// </summary>
    public void ObjectOn()
    {
        isOn = true;
        for (int i = 0; i < myUpgradeObject.Length; i++)
        {
            myUpgradeObject[i].ObjectOn();
        }
    }

    public void ObjectOnDir()
    {
        isOn = true;
        for (int i = 0; i < myUpgradeObject.Length; i++)
        {
            myUpgradeObject[i].ObjectOnDir();
        }
    }

}
