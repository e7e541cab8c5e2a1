/*
 * Adds to a saved money value and writes the new total into a label as "Money: " followed by the
 * number.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ValueManager : Singleton<ValueManager> {

    public IntSaver myMoney;
    public Text myMoneyText;

    public void PlusMoney(int moneyValue) {
        myMoney.PlusValue(moneyValue);
        myMoneyText.text = "Money: " + myMoney.GetValue();
    }

}
