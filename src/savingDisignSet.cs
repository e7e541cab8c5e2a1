/*
 * Serializable structs that each wrap one ObscuredPrefs key: the value is loaded on first read,
 * and every set writes through to prefs. Because they are structs, each copy keeps its own cache,
 * so changes made through a copy do not reach the original field.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
[System.Serializable] 
public struct IntSaver {

    [SerializeField]
    string SaveName;
    [SerializeField]
    int DeafaultValue;
    /// <summary>
    /// Not serialized, so after inspector loading these start as false and zero, and the first
    /// GetValue reads from prefs.
    /// </summary>
    bool isInit;
    int nowValue;

    /// <summary>
    /// Passing isInit true makes GetValue return Value without reading prefs until SetValue is
    /// called.
    /// </summary>
    public IntSaver(string saveName, int defaultValue = 0, bool isInit = false, int Value = 0) {
        this.SaveName = saveName;
        this.DeafaultValue = defaultValue;
        this.isInit = isInit;
        this.nowValue = Value;
    }

    /// <summary>
    /// For example, with nothing saved and DeafaultValue 5, the first call caches 5, and later
    /// calls return the cache without reading prefs.
    /// </summary>
    public int GetValue() {
        if (!isInit) {
            isInit = true;
            nowValue = ObscuredPrefs.GetInt(SaveName, DeafaultValue);
        }
        return nowValue;
    }

    public void SetValue(int v) {
        // Marking the value loaded here lets a later GetValue use the cache instead of reading
        // prefs again.
        if (!isInit)
            isInit = true;


        nowValue = v;
        ObscuredPrefs.SetInt(SaveName, nowValue);
    }

    public void PlusValue(int toPlus) {
        // GetValue loads first, so a saved 10 plus 3 stores 13 rather than 3.
        SetValue(GetValue() + toPlus);
    }
}

[System.Serializable]
public struct FloatSaver {
    [SerializeField]
    string SaveName;
    [SerializeField]
    float DeafaultValue;
    bool isInit;
    float nowValue;

    public FloatSaver(string saveName, float defaultValue = 0, bool isInit = false, float Value = 0) {
        this.SaveName = saveName;
        this.DeafaultValue = defaultValue;
        this.isInit = isInit;
        this.nowValue = Value;
    }
    public float GetValue() {
        if (!isInit) {
            isInit = true;
            nowValue = ObscuredPrefs.GetFloat(SaveName, DeafaultValue);
        }
        return nowValue;
    }

    public void SetValue(float v) {
        if (!isInit)
            isInit = true;

        nowValue = v;
        ObscuredPrefs.SetFloat(SaveName, v);
    }

    public void PlusValue(float toPlus) {
        SetValue(GetValue() + toPlus);
    }


}

/// <summary>
/// Has no PlusValue, and unlike the other two its name and default are public fields.
/// </summary>
[System.Serializable]
public struct BoolSaver {
    [SerializeField]
    public string SaveName;
    [SerializeField]
    public bool DeafaultValue;
    bool isInit;
    bool nowValue;

    public BoolSaver(string name, bool defaultValue = false, bool isInit = false, bool Value = false) {
        this.SaveName = name;
        this.DeafaultValue = defaultValue;
        this.isInit = isInit;
        this.nowValue = Value;
    }
    public bool GetValue() {
        if (!isInit) {
            isInit = true;
            nowValue = ObscuredPrefs.GetBool(SaveName, DeafaultValue);
        }
        return nowValue;
    }

    public void SetValue(bool v) {
        if (!isInit)
            isInit = true;


        this.nowValue = v;
        ObscuredPrefs.SetBool(SaveName, v);
    }
}
