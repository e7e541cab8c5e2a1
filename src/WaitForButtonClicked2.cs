/*
 * Coroutine wait for a tutorial button click. It shows the tutorial cursor at the button and lays
 * the tutorial overlay button over it. After the click it removes its listener and hides both.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

class WaitforButtonClicked2 : CustomYieldInstruction
{
    bool isTutorialMode;
    Button tmpButton;
    UnityAction tmpAction;
    bool tmpChecker;
    public WaitforButtonClicked2(Button btn, bool isTuto = true)
    {
        isTutorialMode = isTuto;
        tmpChecker = true;
        tmpButton = btn;
        tmpAction = new UnityAction(() => { tmpChecker = false; });
        tmpButton.onClick.AddListener(tmpAction);

        //Cursor on!
        Singleton<GlobalUIManager>.GetInstance.tutorialCursor.TouchCursorOn(btn.transform.position);
        // The overlay copies the target's size and position, and its DoInvoke fires the target's
        // onClick, which clears the flag here.
        Singleton<GlobalUIManager>.GetInstance.tutorialButton.SetTarget(btn);
        Singleton<GlobalUIManager>.GetInstance.tutorialButton.myObj.SetActive(true);
    }
    public override bool keepWaiting
    {
        get
        {
            if (!tmpChecker)
            {
                tmpButton.onClick.RemoveListener(tmpAction);
                //Cursor off!
                Singleton<GlobalUIManager>.GetInstance.tutorialCursor.CursorOff();
                // The overlay is hidden on the poll after the click, together with the cursor.
                Singleton<GlobalUIManager>.GetInstance.tutorialButton.myObj.SetActive(false);
            }
            return tmpChecker;
        }
    }
}
