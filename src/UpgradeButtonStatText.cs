/*
 * Shows a before and an after value on an upgrade button. The horizontal layout is refreshed after
 * each text change so the widths follow the new text. DisableRights hides the after text and its
 * arrow.
 */
using UnityEngine;
using UnityEngine.UI;
public class UpgradeButtonStatText:MonoBehaviour
{
    public Text BeforeText;
    public Text AfterText;

    public GameObject AfterTextObj;
    public GameObject ArrowObj;

    public HorizontalLayoutGroup horizontalLayoutGroup;
    public void SetLeftText(string TargetString)
    {
        BeforeText.text = TargetString;
        horizontalLayoutGroup.layoutRefresh();
    }
    public void SetRightText(string TargetString)
    {
        AfterText.text = TargetString;
        horizontalLayoutGroup.layoutRefresh();
    }
    public void DisableRights()
    {
        AfterTextObj.SetActive(false);
        ArrowObj.SetActive(false);
    }

}
