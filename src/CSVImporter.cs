/*
 * Loads a CSV text asset into a string grid and indexes its header cells, so single cells can be
 * looked up by a row key and a column key. DoImport, run from an inspector button, builds the grid
 * and both key dictionaries, and GetValue needs them built first. The grid is indexed [column,
 * row].
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;


[CreateAssetMenu]
public class CSVImporter : SerializedScriptableObject
{
    public TextAsset CSVFile;
    [FoldoutGroup("FoldIt"), ReadOnly]
    public string[,] array2D;
    [FoldoutGroup("FoldIt"), ReadOnly]
    public Dictionary<string, int> colheaderKeyDic;
    [FoldoutGroup("FoldIt"), ReadOnly]
    public Dictionary<string, int> rowheaderKeyDic;
    
    public string GetValue(string rowheaderKey, string colHeaderKey)
    {
        if (rowheaderKeyDic.ContainsKey(rowheaderKey))
        {
            return array2D[colheaderKeyDic[colHeaderKey], rowheaderKeyDic[rowheaderKey]];
        }
        else
        {
            // A missing row key returns a marker string instead of throwing. A missing column key
            // still throws from the dictionary indexer.
            return "keyN-" + rowheaderKey;
        }
    }

    [Button]
    public void DoImport()
    {
        array2D = CSVReader2.SplitCsvGrid(CSVFile.text);

        rowheaderKeyDic = new Dictionary<string, int>();
        rowheaderKeyDic.Clear();
        // Index 0 holds the header cells, so the scan starts at 1. Blank headers are skipped, and
        // a repeated header makes Add throw.
        for (int i = 1; i < array2D.GetUpperBound(1); i++)
        {
            if (array2D[0, i] != null && array2D[0, i] != string.Empty)
                rowheaderKeyDic.Add(array2D[0, i], i);
           }

        colheaderKeyDic = new Dictionary<string, int>();
        colheaderKeyDic.Clear();
        for (int i = 1; i < array2D.GetUpperBound(0); i++)
        {
            if (array2D[i, 0] != null && array2D[i, 0] != string.Empty)
                colheaderKeyDic.Add(array2D[i, 0], i);
         }
    }
}
