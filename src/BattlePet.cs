/*
 * Wanders the transform in its local X/Y plane at constant speed toward random per-axis targets.
 * SetInfoX and SetInfoY each draw an offset, store its sign in dir and clamp the target to -1..1.
 * BirdMove steps the position every frame and reruns an axis's setter once that axis passes its
 * target.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattlePet : MonoBehaviour
{
    public Transform myTrf;
    public GameObject myObj;
    float MinX = -1f, MaxX = 1f, MinMove = -2f, MaxMove = 2f;
    float MoveLength;
    Vector3 dir;
    float TargetPositionX;
    float MoveLengthY;
    float TargetPositionY;
    float moveSpeed = 1f;
    void OnEnable()
    {
        SetInfoX();
        SetInfoY();
        // OnDisable stops this coroutine, and re-enabling starts a fresh one.
        StartCoroutine(BirdMove());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    void SetInfoX()
    {      
        MoveLength = Random.Range(MinMove, MaxMove);
        // A zero offset falls into the else branch, so that axis moves negative.
        if (MoveLength > 0) dir.x = 1;
        else dir.x = -1;
        TargetPositionX = myTrf.localPosition.x + MoveLength;
        if (TargetPositionX > MaxX) TargetPositionX = MaxX;
        else if (TargetPositionX < MinX) TargetPositionX = MinX;
    }

    void SetInfoY()
    {
        MoveLengthY = Random.Range(MinMove, MaxMove);
        if (MoveLengthY > 0) dir.y = 1;
        else dir.y = -1;
        TargetPositionY = myTrf.localPosition.y + MoveLengthY;
        if (TargetPositionY > MaxX) TargetPositionY = MaxX;
        else if (TargetPositionY < MinX) TargetPositionY = MinX;
    }

    IEnumerator BirdMove()
    {
        while (true)
        {
            myTrf.localPosition += moveSpeed * Time.deltaTime * dir;
            // Multiplying both sides by -dir.x lets one comparison serve either direction: with
            // dir.x = 1 and target 1, it fires once x exceeds 1.
            if(TargetPositionX * -dir.x > myTrf.localPosition.x * -dir.x)
            {
                SetInfoX();
            }
            if (TargetPositionY * -dir.y > myTrf.localPosition.y * -dir.y)
            {
                SetInfoY();
            }
            yield return null;
        }
    }
}
