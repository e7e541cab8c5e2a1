/*
 * Coroutine wait that ends when a button is clicked. In tutorial mode the Button component is
 * enabled only for the wait and disabled again after the click.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

class WaitforButtonClicked : CustomYieldInstruction
{
    bool isTutorialMode;
    Button tmpButton;
    UnityAction tmpAction;
    bool tmpChecker;
    public WaitforButtonClicked(Button btn, bool isTuto = true)
    {
        isTutorialMode = isTuto;
        tmpChecker = true;
        tmpButton = btn;
        tmpAction = new UnityAction(()=> { tmpChecker = false; });
        tmpButton.onClick.AddListener(tmpAction);

        if (isTutorialMode) tmpButton.enabled = true;
    }
    public override bool keepWaiting
    {
        get
        {
            if (!tmpChecker) 
            {
                // The listener is removed on the first poll after the click, so a later click
                // can't affect this wait.
                tmpButton.onClick.RemoveListener(tmpAction);

                if (isTutorialMode) tmpButton.enabled = false;
            }
            return tmpChecker; 
        }
    }
}
