using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Parses comma-separated text into a grid indexed as [column, row].
/// </summary>
public class CSVReader2
{
    // outputs the content of a 2D array, useful for checking the importer
    static public void DebugOutputGrid(string[,] grid)
    {
        string textOutput = "";
        // GetUpperBound stops one short of each dimension, which skips exactly the extra row and
        // column that SplitCsvGrid allocates.
        for (int y = 0; y < grid.GetUpperBound(1); y++)
        {
            for (int x = 0; x < grid.GetUpperBound(0); x++)
            {

                textOutput += grid[x, y];
                textOutput += "|";
            }
            textOutput += "\n";
        }
        Debug.Log(textOutput);
    }
    public static string[,] SplitCsvGrid(string csvText)
    {
        // Splits only on '\n'. A trailing '\r' is dropped by the line regex for unquoted fields.
        string[] lines = csvText.Split("\n"[0]);

        // finds the max width of row
        int width = 0;
        for (int i = 0; i < lines.Length; i++)
        {
            string[] row = SplitCsvLine(lines[i]);
            width = Mathf.Max(width, row.Length);
        }

        // creates new 2D string grid to output to
        string[,] outputGrid = new string[width + 1, lines.Length + 1];
        for (int y = 0; y < lines.Length; y++)
        {
            string[] row = SplitCsvLine(lines[y]);
            for (int x = 0; x < row.Length; x++)
            {
                outputGrid[x, y] = row[x];

                // This line was to replace "" with " in my output. 
                // Include or edit it as you wish.
                outputGrid[x, y] = outputGrid[x, y].Replace("\"\"", "\"");
                outputGrid[x, y] = outputGrid[x, y].Replace("\\n", "\n");
                outputGrid[x, y] = outputGrid[x, y].Replace("*", ",");
            }
        }
        return outputGrid;
    }

    // splits a CSV row 
    public static string[] SplitCsvLine(string line)
    {
        // The lookahead branch yields an empty field for ",,". With ExplicitCapture, Groups[1] is
        // the named group x. Quoted fields come back without their outer quotes.
        return (from Match m in Regex.Matches(line,
                                         @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
                                         RegexOptions.ExplicitCapture)
                select m.Groups[1].Value).ToArray();
    }
}
