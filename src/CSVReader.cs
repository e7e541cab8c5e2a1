using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads a comma-separated table whose first line names the columns into one dictionary per row,
/// keyed by column name. Cells that parse as numbers come back as int or float, others as string.
/// </summary>
public class CSVReader
{
    /// <summary>
    /// Loads the TextAsset at a Resources path (no extension), e.g. "MineUpgradeData/MinePrice".
    /// A missing table is logged and read as empty.
    /// </summary>
    public static List<Dictionary<string, object>> Read(string resourcePath)
    {
        TextAsset data = Resources.Load<TextAsset>(resourcePath);
        if (data == null)
        {
            Debug.LogError("CSVReader: no table at " + resourcePath);
            return new List<Dictionary<string, object>>();
        }
        return Read(data);
    }

    public static List<Dictionary<string, object>> Read(TextAsset data)
    {
        var list = new List<Dictionary<string, object>>();
        string[] lines = data.text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
        if (lines.Length <= 1)
        {
            return list;
        }

        string[] header = SplitLine(lines[0]);
        for (int i = 1; i < lines.Length; i++)
        {
            // Blank lines, such as the one after a final line break, are skipped.
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }

            string[] values = SplitLine(lines[i]);
            var entry = new Dictionary<string, object>();
            // A short row leaves its missing columns out rather than filling them.
            for (int j = 0; j < header.Length && j < values.Length; j++)
            {
                entry[header[j]] = ParseValue(values[j]);
            }
            list.Add(entry);
        }
        return list;
    }

    /// <summary>
    /// Numbers are read in the invariant culture, so "1.5" is 1.5 whatever the device language.
    /// </summary>
    static object ParseValue(string value)
    {
        int n;
        float f;
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
        {
            return n;
        }
        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
        {
            return f;
        }
        return value;
    }

    /// <summary>
    /// Splits on commas outside double quotes; quotes around a cell are dropped and a doubled quote
    /// inside one stands for a single quote.
    /// </summary>
    static string[] SplitLine(string line)
    {
        var cells = new List<string>();
        var cell = new System.Text.StringBuilder();
        bool inQuotes = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (c == '"')
            {
                if (inQuotes && i + 1 < line.Length && line[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else
                {
                    inQuotes = !inQuotes;
                }
            }
            else if (c == ',' && !inQuotes)
            {
                cells.Add(cell.ToString().Trim());
                cell.Length = 0;
            }
            else
            {
                cell.Append(c);
            }
        }
        cells.Add(cell.ToString().Trim());
        return cells.ToArray();
    }
}
