/*
 * Slides one UI page in or out horizontally with DOTween, and can also swap a tab's sprite and
 * text colour. The Go methods move the page off to one side and deactivate its object when the
 * tween finishes. The Come methods place it just off-screen on the named side, activate it and
 * tween it to x = 0. A home page moves the main camera on X instead and passes the same call on to
 * its linked page. The shared doActive flag lets a late Go tween see that the page has since been
 * brought back.
 */
using Sirenix.OdinInspector;
using DG.Tweening;
using UnityEngine;

public class SwipePanel : MonoBehaviour
{
    /// <summary>
    /// When true, the page drives a tab's sprite and text colour through SetOnSprite and
    /// SetOffSprite, and the inspector hides myTargetBoxTrf.
    /// </summary>
    public bool isSpriteChange;
    [HideIf("isSpriteChange", true)]
    public RectTransform myTargetBoxTrf;
    [ShowIf("isSpriteChange", true)]
    public SpriteX2Iamge1 spriteX2Iamge1;
    [ShowIf("isSpriteChange", true)]
    public ColorX2Text1 colorX2Text1;
    /// <summary>
    /// Position of the page in the swipe order; SwipePanels compares these values to choose the
    /// slide direction.
    /// </summary>
    public int index;
    public bool isHomePanel;
    [HideIf("isHomePanel", true)]
    public RectTransform myTrf;
    [ShowIf("isHomePanel", true)]
    public SwipePanel UpgradePanel;

    public bool isUpgradePanel;
    [ShowIf("isUpgradePanel", true)]
    public UpgradePanel myUpgradePanel;
    public GameObject myObj;
    /// <summary>
    /// Duration in seconds of every slide and camera move started here.
    /// </summary>
    private float moveTime = 0.3f;
    /// <summary>
    /// Go sets this false and Come sets it true; the Go completion callbacks read it, so a page
    /// reopened mid-slide is not switched off.
    /// </summary>
    public bool doActive = true;

    public void SetOnSprite()
    {
        spriteX2Iamge1.SetOn();
        colorX2Text1.SetOn();
    }

    public void SetOffSprite()
    {
        spriteX2Iamge1.SetOff();
        colorX2Text1.SetOff();
    }

    public void GoLeft()
    {
        if (isSpriteChange)
            SetOffSprite();
        doActive = false;
        if (isHomePanel)
        {
            // The home page moves the camera rather than a RectTransform, then passes the move on
            // to its linked page so both leave together.
            GlobalUIManager.GetInstance.mainCamTrf.DOMoveX(12.42f, moveTime);
            UpgradePanel.GoLeft();
        }
        else
        {
            // Resetting to the centre first makes the slide always start on-screen, even if an
            // earlier tween was cut short.
            myTrf.anchoredPosition = Vector2.zero;
            myTrf.DOAnchorPosX(-1242, moveTime).OnComplete(() => { if (!doActive) myObj.SetActive(false); });
        }
    }

    public void GoRight()
    {
        if (isSpriteChange)
            SetOffSprite();

        doActive = false;
        if (isHomePanel)
        {
            GlobalUIManager.GetInstance.mainCamTrf.DOMoveX(-12.42f, moveTime);
            UpgradePanel.GoRight();
        }
        else
        {
            myTrf.anchoredPosition = Vector2.zero;
            myTrf.DOAnchorPosX(1242, moveTime).OnComplete(() => { if (!doActive) myObj.SetActive(false); });
        }
    }

    public void ComeLeft()
    {
        if (isSpriteChange)
            SetOnSprite();

        doActive = true;
        if (isHomePanel)
        {
            GlobalUIManager.GetInstance.mainCamTrf.DOMoveX(0, moveTime);
            UpgradePanel.ComeLeft();
        }
        else
        {
            // Entering from the left starts at x = -1242 and tweens to 0 over moveTime.
            myTrf.anchoredPosition = Vector2.left * 1242;
            if (doActive)
            {
                // An upgrade page is shown again only if its UpgradePanel is still open; otherwise
                // it slides in while inactive.
                if (isUpgradePanel)
                {
                    if (myUpgradePanel.isUpgradePanelOn)
                    {
                        myObj.SetActive(true);
                    }
                }
                else
                {
                    myObj.SetActive(true);
                }
            }
            myTrf.DOAnchorPosX(0, moveTime);
        }
    }

    public void ComeRight()
    {
        if (isSpriteChange)
            SetOnSprite();

        doActive = true;
        if (isHomePanel)
        {
            GlobalUIManager.GetInstance.mainCamTrf.DOMoveX(0, moveTime);
            UpgradePanel.ComeRight();
        }
        else
        {
            // Mirror of ComeLeft, starting one width to the right at x = 1242.
            myTrf.anchoredPosition = Vector2.right * 1242;
            if (doActive)
            {
                if (isUpgradePanel)
                {
                    if (myUpgradePanel.isUpgradePanelOn)
                    {
                        this.gameObject.SetActive(true);
                    }
                }
                else
                {
                    this.gameObject.SetActive(true);
                }
            }
            myTrf.DOAnchorPosX(0, moveTime);
        }
    }
}
