using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown shown over a room while its boost runs; the room writes the remaining time into myText
/// every frame.
/// </summary>
public class BurningTimer : MonoBehaviour
{
    public GameObject myObj;
    public Text myText;

    public void DoOn()
    {
        myObj.SetActive(true);
    }

    public void DoOff()
    {
        myObj.SetActive(false);
    }
}
