/*
 * A decoration that appears in an Area as it is upgraded, either at once or with a fall or grow
 * animation. When it appears it hides its parent object, so the previous stage of the decoration
 * gives way to this one. ScanMyPosition is an inspector button that records the current local
 * position as the spot to appear at, and fills in empty references.
 */
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;

public class UpgradeObject : MonoBehaviour
{
    public Area myArea;
    public UpgradeObject ParentUpgradeObject;
    public GameObject myGameObject;
    public Transform myTrf;
    public UpgradeObjectType myObjectType;
    // 출현할 곳
    [ShowIf("myObjectType", UpgradeObjectType.Fall)]
    public Vector3 OnPosition;
    [ShowIf("myObjectType", UpgradeObjectType.Fall)]
    public Vector3 FallStartPlusPosition = Vector3.up * 2;

    /// <summary>
    /// This only fills references that are unset, and it always overwrites OnPosition with the
    /// current local position.
    /// </summary>
    [Button]
    void ScanMyPosition()
    {
        if (myTrf == null)
        {
            myTrf = transform;
        }

        if (myGameObject == null)
        {
            myGameObject = gameObject;
        }

        OnPosition = myTrf.localPosition;

        if(myArea == null)
        {
            // The Area is looked up on this object's grandparent.
            myArea = transform.parent.parent.GetComponent<Area>();
        }
    }

    /// <summary>
    /// Shows the object without animation and hides the parent at once.
    /// </summary>
    public void ObjectOn()
    {
        myGameObject.SetActive(true);
        myTrf.localPosition = OnPosition;
        ParentObjectDisable();        
    }

    public void ObjectOnDir()
    {
        if(myObjectType == UpgradeObjectType.Fall)
        {
            ObjectOnDirFall();
        }
        else if(myObjectType == UpgradeObjectType.SizeUp)
        {
            ObjectOnDirSizeUp();
        }
        ParentObjectDisableDir();
        
    }

    void ObjectOnDirFall()
    {
        myGameObject.SetActive(true);
        myTrf.localPosition = OnPosition + FallStartPlusPosition;
        // SetSpeedBased makes 4 a speed in units per second. The default offset of 2 units up
        // therefore lands in 0.5 s, and then the area shakes.
        myTrf.DOLocalMove(OnPosition, 4).SetSpeedBased().SetEase(Ease.InQuad).OnComplete(()=> {
            myArea.ShakeThis();
        });
    }

    void ObjectOnDirSizeUp()
    {
        myGameObject.SetActive(true);
        myTrf.localScale = Vector3.zero;
        myTrf.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce);
    }

    public void ParentObjectDisable()
    {
        if(ParentUpgradeObject != null)
        {
            ParentUpgradeObject.myGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fades the parent's SpriteRenderer over 0.5 s before deactivating it, so the parent object
    /// needs a SpriteRenderer.
    /// </summary>
    public void ParentObjectDisableDir()
    {
        if(ParentUpgradeObject != null)
        {
            ParentUpgradeObject.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(()=> {
                ParentUpgradeObject.myGameObject.SetActive(false);
            });
        }
    }
}
