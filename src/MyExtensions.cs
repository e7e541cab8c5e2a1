#region

using UnityEngine;
using UnityEngine.UI;

#endregion

public static class MyExtensions {
    /// <summary>
    /// <para>Weighted Random 연산이 가능함</para>
    /// <para>ex.</para>
    /// <para>int[] w = { 1, 5, 10, 38, 46 }; //가중치값 배열</para>
    /// <para>print(Weighted_random(w)); // 출력하면 0~4 사이의 값이 가중치에 따른 랜덤한 확률로 출력됨</para>
    /// </summary>
    /// <returns>가중치에 따라 뽑힌 랜덤값. 가중치 배열의 최대 요소 인덱스를 넘지 않는다.</returns>
    public static int Weighted_random(int[] w) {
        // Random.Range with ints excludes the max, giving 0 to sum-1. For weights {1, 5, 10}, 0
        // maps to index 0, 1–5 to index 1 and 6–15 to index 2.
        int randomNum = UnityEngine.Random.Range(0, SumOfIntArray(w));
        for (int i = 0; i < w.Length; i++) {
            randomNum -= w[i];
            if (randomNum < 0) {
                return i;
            }
        }
        // Reached only when every weight is 0 or negative, since a zero sum makes the roll 0.
        return -1;
    }

    static int SumOfIntArray(int[] intArray) {
        int sum = 0;
        for (int i = 0; i < intArray.Length; i++) {
            sum += intArray[i];
        }

        return sum;
    }

    /// <summary>
    /// 주어진 확률대로 true, false를 반환해줌
    /// </summary>
    public static bool GetPercentBool(float percent) {
        float returnPercent = UnityEngine.Random.Range(0f, 1f);
        // Uses <=, so a percent of 1 always returns true; a percent of 0 still returns true when
        // the roll is exactly 0.
        if (returnPercent <= percent) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 1000은 1K로, 1000000은 1M으로 표시해줌
    /// </summary>
    public static string ToUnitString(this int intValue) {
        // Integer division: 999 stays "999", 1500 gives "1.5K", 2345678 gives "2.35M" with at most
        // two decimals.
        if ((intValue / 1000) >= 1) {
            if ((intValue / 1000000) >= 1) {
                return string.Format("{0:0.##}", intValue / 1000000.0f) + "M";
            }
            else {
                return string.Format("{0:0.##}", intValue / 1000.0f) + "K";
            }
        }
        return intValue.ToString();
    }

    /// <summary>
    /// 1000은 1K로, 1000000은 1M으로 표시해줌
    /// </summary>
    public static string ToUnitString(this float floatValue) {
        // Values under 1000, negatives included, fall through to the plain ToString.
        if ((floatValue / 1000) >= 1) {
            if ((floatValue / 1000000) >= 1) {
                return string.Format("{0:0.##}", floatValue / 1000000.0f) + "M";
            }
            else {
                return string.Format("{0:0.##}", floatValue / 1000.0f) + "K";
            }
        }
        return floatValue.ToString();
    }

    /// <summary>
    /// Image 컴포넌트의 모든 색에서 알파 값만 수정함
    /// </summary>
    public static void SetAlpha(this Image tmpImage, float value) {
        Color tmpColor;
        tmpColor = tmpImage.color;
        tmpColor.a = value;
        tmpImage.color = tmpColor;
    }

    /// <summary>
    /// Text 컴포넌트의 모든 색에서 알파 값만 수정함
    /// </summary>
    public static void SetAlpha(this Text tmpText, float value) {
        Color tmpColor;
        tmpColor = tmpText.color;
        tmpColor.a = value;
        tmpText.color = tmpColor;
    }

    /// <summary>
    /// SpriteRenderer 컴포넌트의 모든 색에서 알파 값만 수정함
    /// </summary>
    public static void SetAlpha(this SpriteRenderer tmpRenderer, float value) {
        Color tmpColor;
        tmpColor = tmpRenderer.color;
        tmpColor.a = value;
        tmpRenderer.color = tmpColor;
    }

    /// <summary>
    /// Vector3의 Z 값을 0으로 고정함
    /// </summary>
    public static Vector3 GetV3Z0(this Vector3 tmpVector) {
        tmpVector.z = 0;
        return tmpVector;
    }

    /// <summary>
    /// Transform 위치의 Z 값을 수정함
    /// </summary>
    public static void SetZ(this Transform trf, float value) {
        Vector3 tmp = trf.position;
        tmp.z = value;
        trf.position = tmp;
    }

    /// <summary>
    /// RectTransform의 Z 값을 수정함
    /// </summary>
    public static void SetZ(this RectTransform trf, float value) {
        Vector3 tmp = trf.position;
        tmp.z = value;
        trf.position = tmp;
    }

    public static void layoutRefresh(this HorizontalLayoutGroup layoutGroup) {
        // Turning the group off and on after a forced canvas update makes it lay out its children
        // again.
        Canvas.ForceUpdateCanvases();
        layoutGroup.enabled = false;
        layoutGroup.enabled = true;
    }

    public static void layoutRefresh(this VerticalLayoutGroup layoutGroup) {
        Canvas.ForceUpdateCanvases();
        layoutGroup.enabled = false;
        layoutGroup.enabled = true;
    }
    public static void layoutRefreshNF(this HorizontalLayoutGroup layoutGroup) {
        // Same refresh, delayed one frame through GameManager so the children created this frame
        // are counted.
        Singleton<GameManager>.GetInstance.DoNextFrame(() => {
            Canvas.ForceUpdateCanvases();
            layoutGroup.enabled = false;
            layoutGroup.enabled = true;
        });
        
    }

    public static void layoutRefreshNF(this VerticalLayoutGroup layoutGroup) {
        Singleton<GameManager>.GetInstance.DoNextFrame(() => {
            Canvas.ForceUpdateCanvases();
            layoutGroup.enabled = false;
            layoutGroup.enabled = true;
        });
    }
}
