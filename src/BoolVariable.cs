/*
 * Keeps a bool in an asset and mirrors it to ObscuredPrefs under the asset's name. The Set and
 * Save methods write isOn out, while the Get and Load methods overwrite isOn with the stored
 * value.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Wrtiable/BoolVariable")]
public class BoolVariable : ScriptableObject
{
    public bool isOn;

    public void SetSwitchWithSave(bool boolValue)
    {
        isOn = boolValue;
        ObscuredPrefs.SetBool(name, isOn);
    }
    public void SaveSwtichValue()
    {
        ObscuredPrefs.SetBool(name, isOn);
    }

    public bool GetSwitchValueWithLoad()
    {
        isOn = ObscuredPrefs.GetBool(name);
        return isOn;
    }
    public void LoadSwitchValue()
    {
        isOn = ObscuredPrefs.GetBool(name);
        return;
    }

}
