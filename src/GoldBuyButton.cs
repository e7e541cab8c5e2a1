/*
 * Trades a fixed number of diamonds for gold. When the stored diamond count covers NeedDiaValue,
 * that amount is deducted and a coin effect is launched from the button. Otherwise the button
 * shakes, a localized lack-of-diamonds popup appears and an error sound plays.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GoldBuyButton : MonoBehaviour
{
    public Text DiaText;
    public int NeedDiaValue = 10;

    public Text GoldText;
    public int GoldVlaue = 5000;

    public HorizontalLayoutGroup group1;
    public HorizontalLayoutGroup group2;

    public RectTransform btnTrf;

    private Vector2 originPosi;
    private bool isOriginSaved;

    private void Start()
    {
        DiaText.text = NeedDiaValue.ToString();
        GoldText.text = GoldVlaue.ToString();
        // The layout groups are refreshed after both texts are set, so the rows are rebuilt around
        // the new values.
        MyExtensions.layoutRefresh(group1);
        MyExtensions.layoutRefresh(group2);
    }
    private void Awake()
    {

    }

    public void BtnClick()
    {
        //Text에 적힌 다이아 숫자 보다 내 보유 다이아 많은지
        if (Singleton<DataManager>.GetInstance.Diamond.GetValue() >= NeedDiaValue)
        {
            // A negative amount subtracts the price. For example, 25 diamonds with a price of 10
            // leaves 15.
            Singleton<DataManager>.GetInstance.Diamond.PlusValueTextChange(-NeedDiaValue);

            //코인 이펙트가 불릴 별도의 풀매니저
            Singleton<PoolingManager>.GetInstance.coinParticlePoolManager.CoinsJump(btnTrf, GoldVlaue, 21, false);
           
        }
        else
        {
            // The first failed click records the resting position.
            if (!isOriginSaved)
            {
                originPosi = btnTrf.anchoredPosition;
                isOriginSaved = true;
            }
            // Killing any running shake and snapping back to the saved spot keeps repeated failed
            // clicks from stacking shakes and drifting the button.
            btnTrf.DOKill(false);
            btnTrf.anchoredPosition = originPosi;
            Singleton<GlobalUIManager>.GetInstance.myPopUpTextPoolManager.PopObject().UpText(Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position, Singleton<LocaleManager>.GetInstance.GetValue("System.PopUpMessage.LackDiamond"));
            btnTrf.DOShakeAnchorPos(0.5f, 32, 60, 90, false, true);
            Singleton<SoundManager>.GetInstance.btnClickError.Play();
        }
    }
}
