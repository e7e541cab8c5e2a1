/*
 * Kinds of JSON value, each fixed to an explicit integer code.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Boomlagoon.JSON
{
    public enum JSONValueType {
        Boolean = 4,
        Array = 3,
        Null = 5,
        Number = 1,
        Object = 2,
        String = 0
    }
}
