/*
 * Coordinates a row of SwipePanel pages as a tab bar. Start picks the first page without
 * animation. SetTargetDir then compares page indices to decide which page leaves to which side and
 * which page enters from the other side, moves the highlight box and plays a swap sound. Leaving
 * or returning to the home page mutes or unmutes every area under one mute id. A lock flag lets
 * other code block tab switches while it runs.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class SwipePanels : MonoBehaviour
{
    /// <summary>
    /// Highlight box that moves onto the selected page's marker; it is used only while trfSettting
    /// is true.
    /// </summary>
    [ShowIf("trfSettting", true)]
    public RectTransform targetBoxTrf;
    public SwipePanel[] swipePanels;
    public SwipePanel TargetPanel;

    [ShowIf("isTotalPanel", true)]
    public SwipePanel HeroDicPanel;

    [ShowIf("isTotalPanel", true)]
    public SwipePanel ItemPanel;

    [ShowIf("isTotalPanel", true)]
    public SwipePanel HomePanel;

    [ShowIf("isTotalPanel", true)]
    public SwipePanel ShopPanel;

    private bool isLock;
    public bool trfSettting = true;
    public bool isTotalPanel = true;
    /// <summary>
    /// One shared id, so the mute on leaving home and the unmute on returning cancel each other.
    /// </summary>
    string muteId = "uiMute";

    // Use this for initialization
    private void Start()
    {
        if (isTotalPanel)
        {
            // A total bar opens on the home page and initialises the CharRunePanel found on the
            // hero dictionary page.
            SetTarget(HomePanel);
            HeroDicPanel.GetComponent<CharRunePanel>().Init();
        }

        else
        {
            // Otherwise the second entry is the start page, so swipePanels needs at least two
            // elements.
            SetTarget(swipePanels[1]);
        }
    }

    public void SwipePanelLockOn()
    {
        isLock = true;
    }

    public void SwipePanelLockOff()
    {
        isLock = false;
    }

    /// <summary>
    /// Selects a page with no slide: it either moves the highlight box or, when trfSettting is
    /// false, activates the page and turns its tab sprite on.
    /// </summary>
    public void SetTarget(SwipePanel targetSwipePanel)
    {
        TargetPanel = targetSwipePanel;
        if (trfSettting)
            this.targetBoxTrf.position = targetSwipePanel.myTargetBoxTrf.position;
        else
        {
            targetSwipePanel.gameObject.SetActive(true);
            targetSwipePanel.SetOnSprite();
        }
    }

    public void SetTargetDir(SwipePanel targetSwipePanel)
    {
        // While locked, every tab request is ignored, including the mute changes below.
        if (isLock)
            return;
        if (TargetPanel == HomePanel && targetSwipePanel != HomePanel)
            AreaManager.GetInstance.muteAll(muteId);
        else if (targetSwipePanel == HomePanel && TargetPanel != HomePanel)
            AreaManager.GetInstance.unmuteAll(muteId);
        // Example: with current index 2 and target 0, the current page exits right and the target
        // enters from the left; a larger target index does the reverse.
        if (TargetPanel.index > targetSwipePanel.index)
        {
            TargetPanel.GoRight();
            targetSwipePanel.ComeLeft();
        }
        else if (TargetPanel.index < targetSwipePanel.index)
        {
            TargetPanel.GoLeft();
            targetSwipePanel.ComeRight();
        }
        else if (TargetPanel.index == targetSwipePanel.index)
        {
            // An equal index means no move, so TargetPanel, the box and the sound stay as they
            // are.
            return;
        }

        TargetPanel = targetSwipePanel;

        if (trfSettting)
            this.targetBoxTrf.position = targetSwipePanel.myTargetBoxTrf.position;

        Singleton<SoundManager>.GetInstance.displaySwapSound.Play();
    }
}
