using UnityEngine;

public class test : MonoBehaviour
{
    public TextAsset MyCSV;
    // Start is called before the first frame update
    void Start()
    {
        // Every row must have EXP, Bonus and Text columns.
        var SpeechList = CSVReader.Read(MyCSV);
        for (int i = 0; i < SpeechList.Count; i++)
        {
            Debug.Log("index " + i + " : " + SpeechList[i]["EXP"] + " " + SpeechList[i]["Bonus"] + " " + SpeechList[i]["Text"]);
        }
    }


}
