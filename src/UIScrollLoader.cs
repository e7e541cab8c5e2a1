using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Culls scroll-list children by turning off each direct child whose anchored y lies outside the
/// viewport.
/// </summary>
public class UIScrollLoader : MonoBehaviour
{
    public RectTransform viewTrf; //자기가 상속받은 viewport 
    public RectTransform myTrf;

    //로딩될 자식객체들 넣어줌
    public ScrollLoaderObject[] Objects;

    //혹시 로딩제외시키고 싶은 객체들 제외시켜줌
    public GameObject[] exceptionObjs;

    //첫번째로 보이는 Index
    public int FirstVisivleIndex;
    //마지막으로 보이는 Index
    public int LastVisibleIndex;

    [Button]
    void CachButtons()
    {
        // The viewport is assumed to be the grandparent of this content object.
        viewTrf = transform.parent.parent.GetComponent<RectTransform>();
        myTrf = GetComponent<RectTransform>();

        //로딩될 오브젝트들 가져옴
        RectTransform[] childTrfs = GetComponentsInChildren<RectTransform>(true);
        List<RectTransform> tmpRectTrfs = new List<RectTransform>();
        for (int i = 0; i < childTrfs.Length; i++)
        {
            bool isManaged = true;
            for (int j = 0; j < exceptionObjs.Length; j++)
            {
                if (exceptionObjs[j] == childTrfs[i].gameObject)
                {
                    isManaged = false;
                }
            }
            // Only direct children that are not listed in exceptionObjs are managed.
            if (isManaged && childTrfs[i].parent == transform)
                tmpRectTrfs.Add(childTrfs[i]);
        }

        //오브젝트 초기화
        Objects = new ScrollLoaderObject[tmpRectTrfs.Count];
        for (int i = 0; i < Objects.Length; i++)
        {
            // ScrollLoaderObject is a struct, so the array already holds default elements and the
            // fields are assigned in place.
            Objects[i].myIndex = i;
            Objects[i].myTrf = tmpRectTrfs[i];
            Objects[i].myObject = tmpRectTrfs[i].gameObject;
        }
    }

    //슬라이스 만들어줌
    [Button]
    void ButtonMakeSlice()
    {
        for (int i = 0; i < Objects.Length; i++)
        {
            var tmpSlot = Objects[i].myObject.GetComponent<ItemCheckSlot>();
            tmpSlot.btnTrf.GetComponent<Image>().type = Image.Type.Sliced;
        }
    }
    private void Update()
    {
        //매프레임마다 로딩을 확인해줌
        for (int i = 0; i < Objects.Length; i++)
        {
            CheckVisible(Objects[i]);
        }
    }
    //눈에 보이냐 안보이냐를 체킹해줌
    public void CheckVisible(ScrollLoaderObject targetObject)
    {
        bool visibleTopCheck = false;
        bool visibleBottomCheck = false;

        //뷰포트 Top체킹 
        //객체가 view에 걸리면 보여지게하고 이 전엔 해제시킴
        if (targetObject.myTrf.anchoredPosition.y < targetObject.myTrf.sizeDelta.y / 2 - myTrf.anchoredPosition.y)
        {visibleTopCheck = true;}
        //뷰포트 Bottom체킹
        if (targetObject.myTrf.anchoredPosition.y > -viewTrf.sizeDelta.y - targetObject.myTrf.sizeDelta.y / 2 - myTrf.anchoredPosition.y)
        {visibleBottomCheck = true;}

        //위 Top,Bottom 체킹을 바탕으로 현재 상태를 만족시킨다면 활성화를 시키고 아니면 껐다가 켰다가 작업을 진행함
        if (visibleTopCheck && visibleBottomCheck)
        {
            // activeSelf is checked first, so SetActive is called only on a state change rather
            // than every frame.
            if (targetObject.myObject.activeSelf == false)
                targetObject.myObject.SetActive(true);
        }
        else
        {
            if (targetObject.myObject.activeSelf == true)
                targetObject.myObject.SetActive(false);
        }
    }
    public void SetVisible()
    {

    }
    public void SetHide()
    {

    }
}
