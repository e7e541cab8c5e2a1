/*
 * Moves CenterTrf along an arc from StartTrf to EndTrf over shootTime seconds, peaking JumpPower
 * above the midpoint, then restarts indefinitely.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class Tester : MonoBehaviour
{
    public Transform StartTrf;
    public Transform EndTrf;
    public Transform CenterTrf;
    public float shootTime = 0.5f;
    public float JumpPower = 10f;
    void Start()
    {
        StartCoroutine(LerpJump(shootTime));
    }

    IEnumerator LerpJump(float targetTime)
    {
        var StartPosition = StartTrf.position;
        var tmpEndPosition = StartPosition;
        tmpEndPosition.x = EndTrf.position.x;
        // The peak is halfway along x at start height plus JumpPower. For example, start (0,0,0),
        // end x 4 and power 10 give (2,10,0).
        var TopPosition = StartPosition + (tmpEndPosition - StartTrf.position) / 2f + Vector3.up * JumpPower;
        var timer = 0f;
        while (true)
        {
            timer += Time.deltaTime;
            var m1 = Vector3.Lerp(StartPosition, TopPosition, timer / targetTime);
            var m2 = Vector3.Lerp(TopPosition, EndTrf.position, timer / targetTime);
            // Lerping the two lerps with the same t gives a quadratic Bezier point.
            CenterTrf.position = Vector3.Lerp(m1, m2, timer / targetTime);
            if (timer > targetTime) break;
            yield return null;
        }
        
        // Starts a fresh run, so the motion loops back to StartTrf.
        StartCoroutine(LerpJump(shootTime));
    }
}
