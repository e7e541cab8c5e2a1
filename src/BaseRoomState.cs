/*
 * Two base room modes: moving characters, or upgrade mode.
 */
using UnityEngine;

public enum BaseRoomState
{
    characterMoveMode,
    upgradeMode
}
