/*
 * Lays a button over a target button by copying its size and world position. DoInvoke fires the
 * target's onClick as if it had been pressed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialButton:MonoBehaviour
{
    public RectTransform myTrf;
    public Button targetBtn;
    public GameObject myObj;
    public void SetTarget(Button btn)
    {
        targetBtn = btn;
        var rt = btn.GetComponent<RectTransform>();
        myTrf.sizeDelta = rt.sizeDelta;
        myTrf.position = rt.position;
    }
    public void DoInvoke()
    {
        targetBtn.onClick.Invoke();
    }
}
