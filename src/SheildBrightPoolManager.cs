/*
 * Pool of sheildBright objects, all of its behaviour inherited from TPoolManager.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class SheildBrightPoolManager : TPoolManager<sheildBright>
{
}
