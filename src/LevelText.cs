/*
 * Pooled level label that writes through either a uGUI Text or a TextMeshPro, chosen by useUgui,
 * which also sets which field the inspector shows; SetText activates it, and PushObject hides it
 * and returns it to the pool.
 */
using TMPro;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.UI;

public class LevelText : MonoBehaviour
{
    public bool useUgui;
    [HideIf("useUgui")]
    public TextMeshPro myTMPro;
    [ShowIf("useUgui")]
    public Text myText;
    public RectTransform myTrf;
    public LevelTextPoolManager myPoolManager;

    public PmIcon myPmIcon;

    public void SetText(string stringValue)
    {
        gameObject.SetActive(true);
        if (useUgui)
        {
            myText.text = stringValue;
            myTrf.localScale = Vector3.one;
        }
        else
            myTMPro.text = stringValue;
    }

    public void PushObject()
    {
        gameObject.SetActive(false);
        myPoolManager.PushObject(this);
    }
}
