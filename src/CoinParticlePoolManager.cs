/*
 * Pools coin particles and launches bursts of them. CoinsJump adds addMoney to DataManager's Money
 * up front and spawns cnt coins. CoinsJumpOnlyChange spawns the same burst without adding money.
 * In both, only the first coin carries addMoney, so the money text animates once per burst, when
 * that coin lands.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinParticlePoolManager : MonoBehaviour
{
    public Transform myTrf;
    public CoinParticle poolObject;
    public List<CoinParticle> poolList;
    /// <summary>
    /// Enlarged by each coin as it arrives.
    /// </summary>
    public ImageSizer coinImageSizer;
    public List<CoinParticle> coinParticleList;

    /// <summary>
    /// Flight target that every coin's FlyTo moves toward.
    /// </summary>
    public RectTransform coinTrf;

    public CoinParticle PopObject()
    {
        CoinParticle newObject;
        if (poolList.Count == 0)
        {

            newObject = Instantiate(poolObject, this.transform);
        } else
        {
            newObject = poolList[0];
            poolList.RemoveAt(0);
        }

        return newObject;


    }

    public void PushObject(CoinParticle pushedObject)
    {
        pushedObject.myTrf.parent = myTrf;
        poolList.Add(pushedObject);

    }

    public void CoinsJump(Transform targetTrf,int addMoney,int cnt,bool isDefault = true)
    {
        // The burst sound plays only for more than one coin. With cnt 0 no coin spawns, so nothing
        // animates the text, yet the money is still added.
        if(cnt > 1)
            Singleton<SoundManager>.GetInstance.getCoinsSound.Play();
        Singleton<DataManager>.GetInstance.Money.PlusValue(addMoney,false);
        for (int i = 0; i < cnt; i++) {
            var Coin = PopObject();
            if(i == 0)
            Coin.ActiveObject(targetTrf, isDefault,true,addMoney);
            else
            Coin.ActiveObject(targetTrf, isDefault);
            Coin.Jump();
        }
    }

    public void CoinsJumpOnlyChange(Transform targetTrf, int addMoney, int cnt, bool isDefault = true)
    {
        if (cnt > 1)
            Singleton<SoundManager>.GetInstance.getCoinsSound.Play();
        for (int i = 0; i < cnt; i++)
        {
            var Coin = PopObject();
            if (i == 0)
                Coin.ActiveObject(targetTrf, isDefault, true, addMoney);
            else
                Coin.ActiveObject(targetTrf, isDefault);
            Coin.Jump();
        }
    }
}
