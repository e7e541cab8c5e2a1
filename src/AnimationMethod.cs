/*
 * Relays calls to other code: InvokeMethod1 fires the inspector-wired method1 event, and
 * InvokeMethodByString forwards to myRoomHero.DoMine.
 */
using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class AnimationMethod : SerializedMonoBehaviour
{
    public UnityEvent method1;
    public RoomHeroes myRoomHero;

    public void InvokeMethod1()
    {
        method1.Invoke();
    }

    public void InvokeMethodByString(string methodKey)
    {
        myRoomHero.DoMine();
    }




}
