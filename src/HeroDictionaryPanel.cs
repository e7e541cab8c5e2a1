/*
 * Switches the hero dictionary between a stat tab and a random tab, swapping the two button
 * sprites. isStatView holds the current tab. With withDir, the panels slide 1242 units over 0.3 s,
 * but only when the tab actually changes. Without it, positions are set and the other panel is
 * hidden at once. SetStatViewPanel also re-sorts the hero slots, and SetRandomViewPanel stops the
 * hero list's scroll momentum.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HeroDictionaryPanel : MonoBehaviour
{
    public bool isStatView;
    public RectTransform myTrf;

    public DictionaryPanel dictionaryPanel;
    public CapsulePanel capsulePanel;
    public RectTransform StatViewPanel;
    public RectTransform RandomViewPanel;
    public Sprite ActiveSprite;
    public Sprite DisableSprite;
    public TextAndImage StatButton;
    public TextAndImage RandomButton;

    private void SetActive(TextAndImage tAndI) {
        tAndI.myImage.sprite = ActiveSprite;
    }
    private void SetDisable(TextAndImage tAndI) {
        tAndI.myImage.sprite = DisableSprite;
    }

    private void Start()
    {
        // If isStatView is already true from the scene, no slide plays and RandomViewPanel keeps
        // whatever state it had.
        SetStatViewPanel(true);
    }

    public void SetStatViewPanel(bool withDir = false) {
        SetActive(StatButton);
        SetDisable(RandomButton);
        StatViewPanel.gameObject.SetActive(true);
        dictionaryPanel.SortHeroSlots();
        if (withDir)
        {
            if (!isStatView)
            {
                StatViewPanel.anchoredPosition = Vector2.left * 1242;
                StatViewPanel.DOAnchorPosX(0, 0.3f, false);
                RandomViewPanel.anchoredPosition = Vector2.zero;
                RandomViewPanel.DOAnchorPosX(1242, 0.3f, false).OnComplete(() => {
                    // Hides the outgoing panel only if the stat tab is still chosen, so switching
                    // back during the slide leaves it visible.
                    if (isStatView)
                    {
                        RandomViewPanel.gameObject.SetActive(false);
                    }
                    
                });
            }
        }else
        {
            StatViewPanel.anchoredPosition = Vector2.zero;
            StatViewPanel.gameObject.SetActive(true);
            RandomViewPanel.gameObject.SetActive(false);
        }

        isStatView = true;
    }

    public void SetRandomViewPanel(bool withDir = false)
    {
        SetActive(RandomButton);
        SetDisable(StatButton);
        RandomViewPanel.gameObject.SetActive(true);
        // Zeroes the hero list's scroll velocity so inertia does not keep it moving while hidden.
        dictionaryPanel.heroDicScrollRect.velocity = Vector2.zero;
        if (withDir)
        {
            if (isStatView)
            {
                RandomViewPanel.anchoredPosition = Vector2.right * 1242;
                RandomViewPanel.DOAnchorPosX(0, 0.3f, false);
                StatViewPanel.anchoredPosition = Vector2.zero;
                StatViewPanel.DOAnchorPosX(-1242, 0.3f, false).OnComplete(() =>
                {
                    // Same guard as in SetStatViewPanel, for a switch back to the stat tab during
                    // the slide.
                    if (!isStatView)
                    {
                        StatViewPanel.gameObject.SetActive(false);
                    }
                });
            }
        }
        else
        {
            RandomViewPanel.anchoredPosition = Vector2.zero;
            RandomViewPanel.gameObject.SetActive(true);
            StatViewPanel.gameObject.SetActive(false);
        }

        isStatView = false;
    }
}
