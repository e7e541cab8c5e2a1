/*
 * Saves a timestamp under KeyName in ObscuredPrefs, measures the time passed since then and
 * formats countdowns as two-field strings. NowTimeSave must have stored the key before GetTime is
 * first called. GetTime parses the stored string once and keeps it in saveTime. The remaining-time
 * methods subtract the elapsed time from a given total before formatting.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class RealTimeChecker
{
    private DateTime saveTime;
    public string KeyName = "Timer.";
    public static string GetTimerStringSeconds(float displayTime)
    {
        string minString, SecString;
        float tmpFloat;
        tmpFloat = displayTime % 60;
        SecString = tmpFloat.ToString("00");

        // Rounding the remainder can give "60". The fraction then decides: above 0.5 the time
        // rolls into the next minute, otherwise seconds are capped at "59". Example: 119.7 leaves
        // 59.7, which rounds to "60"; the fraction 0.7 > 0.5, so the result is "02:00".
        if (SecString == "60")
        {
            if ((displayTime) - (Mathf.FloorToInt(displayTime)) > 0.5f)
            {
                SecString = "00";
                tmpFloat = (Mathf.Floor(displayTime / 60)) + 1;
                minString = tmpFloat.ToString("00");
            }
            else
            {
                SecString = "59";
                tmpFloat = (Mathf.Floor(displayTime / 60));
                minString = tmpFloat.ToString("00");
            }
        }
        else
        {
            minString = (Mathf.Floor(displayTime / 60)).ToString("00");
        }
        return string.Format("{0}:{1}", minString, SecString);
    }
    /// <summary>
    /// Same arithmetic as GetTimerStringSeconds. When fed a minute count by GetRemainTimeMinutes,
    /// its two fields read as hours and minutes.
    /// </summary>
    public static string GetTimerStringMinutes(float displayTime)
    {
        string minString, SecString;
        float tmpFloat;
        tmpFloat = displayTime % 60;
        SecString = tmpFloat.ToString("00");

        if (SecString == "60")
        {
            if ((displayTime) - (Mathf.FloorToInt(displayTime)) > 0.5f)
            {
                SecString = "00";
                tmpFloat = (Mathf.Floor(displayTime / 60)) + 1;
                minString = tmpFloat.ToString("00");
            }
            else
            {
                SecString = "59";
                tmpFloat = (Mathf.Floor(displayTime / 60));
                minString = tmpFloat.ToString("00");
            }
        }
        else
        {
            minString = (Mathf.Floor(displayTime / 60)).ToString("00");
        }
        return string.Format("{0}:{1}", minString, SecString);
    }
    public DateTime GetTime()
    {
        // default(DateTime) means nothing has been loaded yet. DateTime.Parse throws if the stored
        // text cannot be parsed.
        if (saveTime == default(DateTime))
        {
            saveTime = DateTime.Parse(ObscuredPrefs.GetString(KeyName));
        }
        return saveTime;
    }
    public string GetRemainTimeSeconds(float pivotTime)
    {
        // pivotTime is the total duration in seconds; the remaining time is that total minus the
        // elapsed seconds.
        float displayTime = (float)(pivotTime - GetPassedTime().TotalSeconds);
        return GetTimerStringSeconds(displayTime);
    }
    public string GetRemainTimeMinutes(float pivotTime)
    {
        float displayTime = (float)(pivotTime - GetPassedTime().TotalMinutes);
        return GetTimerStringMinutes(displayTime);
    }
    public TimeSpan GetPassedTime()
    {
        return (DateTime.Now - GetTime());
    }
    public void NowTimeSave()
    {
        ObscuredPrefs.SetString(KeyName, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
        // The stored text keeps whole seconds only, while the cached value keeps the full clock
        // reading until this object is recreated.
        saveTime = DateTime.Now;
    }

}
