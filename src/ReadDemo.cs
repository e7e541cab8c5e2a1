/*
 * Parses the assigned CSV text into a grid on Start and prints that grid through CSVReader2.
 */
using UnityEngine;

public class ReadDemo : MonoBehaviour
{
    #region Member
    public TextAsset csv;
    #endregion //Member

    #region Unity Function
    void Start()
    {
        CSVReader2.DebugOutputGrid(CSVReader2.SplitCsvGrid(csv.text));
    }
    #endregion //Unity Function
}
