/*
 * Wraps one BuffInformations2 buff list as an asset.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Wrtiable/MultipleBuffData")]
public class MultipleBuffData : ScriptableObject
{
    public BuffInformations2 myBuffListInformation;
}
