using UnityEngine;
using Sirenix.OdinInspector;
/// <summary>
/// Asset wrapper that lets one buff list be shared as a ScriptableObject.
/// </summary>
[CreateAssetMenu(menuName = "Wrtiable/SingleBuffData")]
public class SingleBuffData : ScriptableObject
{
    public BuffListInformation myBuffListInformation;
}
