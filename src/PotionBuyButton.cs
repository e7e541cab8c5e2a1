/*
 * Spends diamonds to start the target area's burning effect, passing 180, when the player can
 * afford it. Otherwise it shows a localized shortage message, plays an error sound and shakes the
 * button.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class PotionBuyButton : MonoBehaviour
{
    public int NeedDiaValue = 10;
    public Area targetArea;
    public RectTransform btnTrf;
    Vector2 originPosi;
    bool isOriginSaved;
    void Awake()
    {
        if (btnTrf == null)
        {
            btnTrf = GetComponent<RectTransform>();
        }
    }
    public void BtnClick()
    {
        if (Singleton<DataManager>.GetInstance.Diamond.GetValue() >= NeedDiaValue)
        {
            Singleton<DataManager>.GetInstance.Diamond.PlusValueTextChange(-NeedDiaValue);
            targetArea.RoomBurningOn(180);
        }
        else
        {
            // The resting position is saved on the first failed click only. The shake is killed
            // and the position reset, so a click during a shake starts again from the true origin
            // and not from a shaken offset.
            if (!isOriginSaved)
            {
                originPosi = btnTrf.anchoredPosition;
                isOriginSaved = true;
            }
            btnTrf.DOKill();
            btnTrf.anchoredPosition = originPosi;
            Singleton<GlobalUIManager>.GetInstance.myPopUpTextPoolManager.PopObject().UpText(Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position, Singleton<LocaleManager>.GetInstance.GetValue("System.PopUpMessage.LackDiamond"));
            btnTrf.DOShakeAnchorPos(0.5f, 32, 60, 90f, false, true);
            Singleton<SoundManager>.GetInstance.btnClickError.Play();
        }
    }
}
