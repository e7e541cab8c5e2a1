/*
 * Walks a pet back and forth along x: each leg picks a random signed distance, faces that way and
 * clamps its target to x between -5 and 5, and a coroutine moves toward that target and starts a
 * new leg once it has passed it. Singing birds skip all movement. Contact with a layer-9 hero
 * whose GetMalpoong is true tips the body 45 degrees and then rights it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RoomPet : MonoBehaviour
{
    public bool isSingBird;
    public Area myArea;
    public Transform myTrf;
    public GameObject myObj;
    public Transform birdBodyTrf;

    private float MoveLength; // 한번 이동시 갈 거리
    private Vector3 dir;
    private Vector3 TargetPosition;

    private float MinX = -5f;
    private float MaxX = 5f;
    private float MinMove = -10f;
    private float MaxMove = 10f;

    public float moveSpeed = 3f;
    float time = 0.15f;
    private void OnEnable()
    {
        // Each activation picks a fresh leg and restarts the walk coroutine.
        if (!isSingBird)
        {
            SetInfo();
            StartCoroutine(BirdMove());
        }
    }
    private void Start()
    {
        if (!isSingBird)
        {
            LoadSpeed();
        }

    }
    public void LoadSpeed()
    {
        // The area's speed is divided by ten, so a returned 30 moves the pet 3 units per second.
        moveSpeed = myArea.GetMoveSpeed(1) / 10f;
    }
    void SetInfo()
    {
        // A value of 0 or below counts as a left move, which flips the pet 180 degrees around y.
        MoveLength = Random.Range(MinMove, MaxMove);
        if (MoveLength > 0)
        {
            dir = Vector3.right;
            myTrf.eulerAngles = Vector3.zero;
        }
        else
        {
            dir = Vector3.left;
            myTrf.eulerAngles = Vector3.up * 180f;
        }
        // From x 3, a leg of +4 would target 7, which is clamped to 5.
        TargetPosition = myTrf.position + Vector3.right * MoveLength;
        if (TargetPosition.x > MaxX)
        {
            TargetPosition.x = MaxX;
        }
        else if (TargetPosition.x < MinX)
        {
            TargetPosition.x = MinX;
        }
    }
    IEnumerator BirdMove()
    {
        while (true)
        {
            myTrf.position += moveSpeed * Time.deltaTime * dir;
            // Multiplying both sides by -dir.x makes this mean "past the target" for either
            // direction: moving right it tests target < x, moving left target > x.
            if (TargetPosition.x * dir.x * -1 > myTrf.position.x * dir.x * -1)
            {
                SetInfo();
            }
            yield return null;
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer == 9 && col.GetComponent<RoomHeroes>().GetMalpoong() == true)
        {
            birdBodyTrf.DOLocalRotate(Vector3.back * 45f, time).OnComplete(()=>
            {
                birdBodyTrf.DOLocalRotate(Vector3.zero, time);
            });
        }
    }
    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.layer == 9 && col.GetComponent<RoomHeroes>().GetMalpoong() == true)
        {
            birdBodyTrf.DOLocalRotate(Vector3.back * 45f, time).OnComplete(()=>
            {
                birdBodyTrf.DOLocalRotate(Vector3.zero, time);
            });
        }
    }
}
