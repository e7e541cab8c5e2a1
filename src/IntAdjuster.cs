/*
 * Wraps an IntSaver and a UI Text, so value changes can update the display either instantly or
 * with a short counting tween.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using DG.Tweening;

[System.Serializable]
public class intAdjuster
{
    public IntSaver intValue; // 저장용 인트 클래스
    public Text viewText; // 보여주는 UI 텍스트

    public void SetValue(int targetValue, bool textChange = true)
    {
        intValue.SetValue(targetValue); // 인트를 바뀐 값으로 바꿉니다.
        if (textChange == true)
        {
            viewText.text = targetValue.ToUnitString(); // 쉼표 추가 Extension
        }
    }


    public bool PlusValue(int plusValue, bool textChange = true) // plusvalue값을 이용해서 값을 바꿔줍니다.
    {
        int currentValue = GetValue();

        // Rejects changes that would go below zero: 5 with -7 returns false and leaves the value
        // as it was.
        if(currentValue + plusValue >= 0)
        {
            SetValue(GetValue() + plusValue, textChange);
            return true;
        }
        return false;

    }

    public int GetValue()
    {
        return intValue.GetValue();
    }


    public void PlusValueTextChange(int plusValue)
    {
        intValue.SetValue(intValue.GetValue() + plusValue);
        ChangeTextAnimation(plusValue);
    }

    public void ChangeTextAnimation(int plusValue)
    {
        // Tweens plusValue to 0 over 0.3 seconds and shows the stored value minus what remains, so
        // after +50 to 150 the text counts from 100 up to 150.
        DOTween.To(() => plusValue, x => plusValue = x, 0, 0.3f).OnUpdate(
            () => { viewText.text = (intValue.GetValue() - plusValue).ToUnitString(); }).OnComplete(
            () => { viewText.text = intValue.GetValue().ToUnitString(); });
    }

}
