/*
 * DataSource chooses cache-or-network or network-only reads; Gravity holds popup placement values
 * matching Android's Gravity constants.
 */
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Purchasing;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1
    }
}
namespace GooglePlayGames.BasicApi
{
    public enum Gravity {
        BOTTOM = 80,
        CENTER_HORIZONTAL = 1,
        LEFT = 3,
        RIGHT = 5,
        TOP = 48
    }
}
