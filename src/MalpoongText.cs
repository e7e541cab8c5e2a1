/*
 * Keeps an integer count and rewrites the bound text after each one-step increase or decrease.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

[System.Serializable]
public class MalpoongText
{
    public Text TextUI;

    public int MalpoongValue;


    public void MalpoongValueUp() { MalpoongValue++; TextUI.text = MalpoongValue.ToString(); } 
    public void MalpoongValueDown() { MalpoongValue--; TextUI.text = MalpoongValue.ToString(); }

}
