/*
 * Switches the rune dictionary between the stat view and the random (capsule) view and marks the
 * active tab with ActiveSprite or DisableSprite. With withDir set, the two panels slide
 * horizontally by 1242 units over 0.3 seconds. Otherwise they snap into place. isStatView records
 * the current view and decides whether a slide is needed.
 */
using DG.Tweening;
using UnityEngine;

public class RuneDictionaryPanel : MonoBehaviour
{
    public bool isStatView;
    public RectTransform myTrf;

    public RuneCapsulePanel capsulePanel;
    public RectTransform StatViewPanel;
    public RectTransform RandomViewPanel;

    public Sprite ActiveSprite;
    public Sprite DisableSprite;

    public TextAndImage StatButton;
    public TextAndImage RandomButton;

    private void SetActive(TextAndImage tAndI)
    {
        tAndI.myImage.sprite = ActiveSprite;
    }
    
    private void SetDisable(TextAndImage tAndI)
    {
        tAndI.myImage.sprite = DisableSprite;
    }

    public void SetStatViewPanel(bool withDir = false)
    {
        SetActive(StatButton);
        SetDisable(RandomButton);
        
        StatViewPanel.gameObject.SetActive(true);
        
        if (withDir)
        {
            // The slide runs only when coming from the other view. If the stat view is already
            // shown, only the tab sprites and activation are refreshed.
            if (!isStatView)
            { 
                StatViewPanel.anchoredPosition = Vector2.left * 1242;
                StatViewPanel.DOAnchorPosX(0f, 0.3f);

                RandomViewPanel.anchoredPosition = Vector2.zero;
                RandomViewPanel.DOAnchorPosX(1242f, 0.3f).OnComplete(()=>
                {
                    // Checked when the slide finishes. If the user switched back within 0.3
                    // seconds, the random view is now wanted and stays active.
                    if (isStatView)
                    {
                        RandomViewPanel.gameObject.SetActive(false);
                    }
                });
            }
        }
        else
        {
            // Without animation, the stat view snaps to the centre and the random view is hidden
            // at once.
            StatViewPanel.gameObject.SetActive(true);
            RandomViewPanel.gameObject.SetActive(false);
            StatViewPanel.anchoredPosition = Vector2.zero;
        }

        
        // Set after the tweens start. The completion callback reads it later, by which time it
        // holds the new view.
        isStatView = true;
    }

    public void SetRandomViewPanel(bool withDir = false)
    {
        SetActive(RandomButton);
        SetDisable(StatButton);
        
        RandomViewPanel.gameObject.SetActive(true);
        
        if (withDir)
        {
            // Mirrors SetStatViewPanel: the random view slides in from the right while the stat
            // view slides out to the left.
            if (isStatView)
            {
                RandomViewPanel.anchoredPosition = Vector2.right * 1242;
                RandomViewPanel.DOAnchorPosX(0f, 0.3f);

                StatViewPanel.anchoredPosition = Vector2.zero;
                StatViewPanel.DOAnchorPosX(-1242f, 0.3f).OnComplete(()=>
                {
                    // Hides the stat view only if it was not chosen again during the slide.
                    if (!isStatView)
                    {
                        StatViewPanel.gameObject.SetActive(false);
                    }
                });
            }
        }
        else
        {
            RandomViewPanel.gameObject.SetActive(true);
            StatViewPanel.gameObject.SetActive(false);
            RandomViewPanel.anchoredPosition = Vector2.zero;
        }

        isStatView = false;
    }
}
