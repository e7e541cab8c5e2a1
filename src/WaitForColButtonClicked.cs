/*
 * Coroutine wait for a click on a BoxColliderButton, heard through its m_MyEvent. In tutorial mode
 * the button is unlocked for the wait and locked again after the click.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

class WaitforColButtonClicked : CustomYieldInstruction
{
    bool isTutorialMode;
    BoxColliderButton tmpButton;
    UnityAction tmpAction;
    bool tmpChecker;
    public WaitforColButtonClicked(BoxColliderButton btn, bool isTuto = true)
    {
        isTutorialMode = isTuto;
        tmpChecker = true;
        tmpButton = btn;
        tmpAction = new UnityAction(() => { tmpChecker = false; });
        tmpButton.m_MyEvent.AddListener(tmpAction);

        // Unlocking happens after the listener is added, so a click right away is still heard.
        if (isTutorialMode) tmpButton.DoUnLock();
    }
    public override bool keepWaiting
    {
        get
        {
            if (!tmpChecker)
            {
                tmpButton.m_MyEvent.RemoveListener(tmpAction);
                // Locking again keeps the button unusable until a later step unlocks it.
                if (isTutorialMode) tmpButton.DoLock();
            }
            return tmpChecker;
        }
    }
}
