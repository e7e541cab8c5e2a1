/*
 * Coroutine waits built on a predicate that Unity polls each frame. WaitBoolTrue ends when the
 * predicate turns true, and WaitBoolFalse when it turns false. WaitTimerOrBoolFalse ends when its
 * time runs out or its predicate turns false, whichever comes first.
 */
using UnityEngine;

internal class WaitBoolTrue : CustomYieldInstruction
{
    System.Func<bool> m_Predicate;
    public WaitBoolTrue(System.Func<bool> predicate)
    {
        m_Predicate = predicate;
    }
    public override bool keepWaiting
    {
        get
        {
            return !m_Predicate();
        }
    }
}
internal class WaitBoolFalse : CustomYieldInstruction
{
    System.Func<bool> m_Predicate;
    public WaitBoolFalse(System.Func<bool> predicate)
    {
        m_Predicate = predicate;
    }
    public override bool keepWaiting
    {
        get
        {
            return m_Predicate();
        }
    }
}

internal class WaitTimerOrBoolFalse : CustomYieldInstruction //시간 타이머 혹은 불타입 false가 되면 강제종료
{
    System.Func<bool> m_Predicate;
    float timeLeft;
    float lastTime;
    public WaitTimerOrBoolFalse(float time, System.Func<bool> predicate)
    {
        Reset(time);
        m_Predicate = predicate;
    }
    public override bool keepWaiting
    {
        get
        {
            // Time runs down on each poll: Reset(2) at 60 frames per second ends after about 120
            // frames unless the predicate turns false sooner.
            timeLeft -= Time.deltaTime;
            // Once the time is up, && skips the predicate call.
            return timeLeft > 0 && m_Predicate();
        }
    }
    /// <summary>
    /// Zero, or no argument, restores the last nonzero duration. If none was ever given, that is 0,
    /// and the wait ends on the first poll.
    /// </summary>
    public void Reset(float time = 0.0f)
    {
        if (time == 0f)
        {
            timeLeft = lastTime;
        }
        else
        {
            timeLeft = lastTime = time;
        }
    }
}
