/*
 * Coroutine wait that ends once a UnityEvent fires. The constructor adds a listener that clears
 * the flag, and keepWaiting removes that listener when it sees the flag cleared.
 */
using UnityEngine;
using UnityEngine.Events;

class WaitForActionCall : CustomYieldInstruction
{
    bool tmpChecker;
    UnityEvent actionSaver;
    UnityAction plusAction;
    public WaitForActionCall(UnityEvent targetEvent)
    {
        actionSaver = targetEvent;
        tmpChecker = true;
        // The listener is added at construction, so an event fired before the first poll still
        // ends the wait.
        plusAction = new UnityAction(() => { tmpChecker = false; });
        actionSaver.AddListener(plusAction);
    }
    public override bool keepWaiting
    {
        get
        {
            if (!tmpChecker)
            {
                actionSaver.RemoveListener(plusAction);
            }
            return tmpChecker;
        }
    }
}
