/*
 * Serializable data holding a method name, a percentage and a value.
 */
using System;
using UnityEngine;


[Serializable]
public class SpecialAbitlity
{
    public string MethodName;
    public float Percentage;
    public float Value;
}
