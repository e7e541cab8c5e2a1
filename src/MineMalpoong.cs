/*
 * Adds four label objects to the toggled object, and each setter turns on exactly one of them and
 * hides the other three, switching which of gold, silver, bronze or diamond is shown.
 */
using UnityEngine;

public class MineMalpoong : Malpoong
{
    public GameObject GoldText;
    public GameObject SilverText;
    public GameObject BronzeText;
    public GameObject DiamondText;

    /// <summary>
    /// Only the labels change here, and the inherited on or off state is left alone, so the object
    /// is still shown through OnMalpoong.
    /// </summary>
    public void SetGold()
    {
        this.GoldText.SetActive(true);
        SilverText.SetActive(false);
        BronzeText.SetActive(false);
        DiamondText.SetActive(false);
    }
    public void SetSilver()
    {
        this.GoldText.SetActive(false);
        SilverText.SetActive(true);
        BronzeText.SetActive(false);
        DiamondText.SetActive(false);
    }
    public void SetBronze()
    {
        this.GoldText.SetActive(false);
        SilverText.SetActive(false);
        BronzeText.SetActive(true);
        DiamondText.SetActive(false);
    }
    public void SetDiamond()
    {
        this.GoldText.SetActive(false);
        SilverText.SetActive(false);
        BronzeText.SetActive(false);
        DiamondText.SetActive(true);
    }
}
