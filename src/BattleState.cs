/*
 * Battle phases: waiting to start, playing, and game over.
 */
using UnityEngine;

public enum BattleState
{
    Wait,
    Gaming,
    GameOver
}
