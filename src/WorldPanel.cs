/*
 * Shows or hides the fight panel, writing the enemy power as a whole number under a fixed label.
 */
using UnityEngine;
using UnityEngine.UI;


public class WorldPanel : MonoBehaviour
{
    public Text myPowerText;
    public Text EnemyPowerText;

    public GameObject FightPanel;

    public void OnFightPanel(float enemyPower)
    {
        FightPanel.SetActive(true);
        // The cast truncates toward zero, so 1234.9 shows as 1234.
        EnemyPowerText.text = "ENEMY POWER:\n" + ((int)enemyPower).ToString();
    }

    public void OffFightPanel()
    {
        FightPanel.SetActive(false);
    }
}
