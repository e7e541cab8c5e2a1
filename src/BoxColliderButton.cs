/*
 * Calls a UnityEvent when this object is clicked, with an optional click sound, and swaps to the
 * press sprite on pointer down and back to the origin sprite on pointer up. DoLock sets a flag
 * that makes all three pointer handlers return early, and DoUnLock clears it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Sirenix.OdinInspector;

public class BoxColliderButton : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public bool isUseSpecialRen;
    [ShowIf("isUseSpecialRen",true)]
    public SpriteRenderer myRen;
    public bool isSprtieChange;
    [ShowIf("isSprtieChange",true)]
    public Sprite OriginSprite;
    [ShowIf("isSprtieChange", true)]
    public Sprite PressSprite;
    public UnityEvent m_MyEvent;
    public bool isSoundOn;
    
    bool isLock;

    /// <summary>
    /// When isUseSpecialRen is set, myRen must be assigned in the inspector, because the renderer
    /// is fetched from this object only in the other case.
    /// </summary>
    void Awake()
    {
        if (!isUseSpecialRen && isSprtieChange)
            myRen = GetComponent<SpriteRenderer>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {

        if(isLock) 
            return;

        if (isSoundOn)
            Singleton<SoundManager>.GetInstance.btnClick.Play();

        m_MyEvent.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isLock)
            return;
        
        if (isSprtieChange)
            myRen.sprite = PressSprite;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (isLock)
            return;

        if (isSprtieChange)
            myRen.sprite = OriginSprite;
    }


    public void DoLock()
    {
        isLock = true;
    }

    public void DoUnLock()
    {
        isLock = false;
    }


}
