// Stand-in for NGUI's Localization: reads the Resources "Localization" CSV (KEY, then one column per language).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static Dictionary<string, string[]> mDictionary;
    static string[] mLanguages;
    static int mColumn;

    /// <summary>The languages of the header row, in column order.</summary>
    public static string[] knownLanguages
    {
        get { Load(); return mLanguages; }
    }

    /// <summary>The column in use, by its header name; an unknown language leaves it unchanged.</summary>
    public static string language
    {
        get { Load(); return mLanguages.Length > 0 ? mLanguages[mColumn] : null; }
        set
        {
            Load();
            int i = System.Array.IndexOf(mLanguages, value);
            if (i >= 0)
            {
                mColumn = i;
            }
        }
    }

    /// <summary>The text of key in the current language; the key itself when there is none.</summary>
    public static string Get(string key)
    {
        Load();
        string[] values;
        if (key != null && mDictionary.TryGetValue(key, out values) && mColumn < values.Length)
        {
            return values[mColumn];
        }
        return key;
    }

    static void Load()
    {
        if (mDictionary != null)
        {
            return;
        }
        mDictionary = new Dictionary<string, string[]>();
        mLanguages = new string[0];
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            return;
        }
        List<List<string>> rows = ParseCsv(asset.text);
        if (rows.Count == 0)
        {
            return;
        }
        mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row[0].Length > 0)
            {
                mDictionary[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
            }
        }
    }

    /// <summary>Rows of fields; quoted fields may hold commas, line breaks and "" quotes; \n becomes a line break.</summary>
    static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i <= text.Length; i++)
        {
            char c = i < text.Length ? text[i] : '\n';
            if (quoted && c == '"' && i + 1 < text.Length && text[i + 1] == '"')
            {
                field.Append('"');
                i++;
            }
            else if (c == '"')
            {
                quoted = !quoted;
            }
            else if (quoted || (c != ',' && c != '\n' && c != '\r'))
            {
                field.Append(c);
            }
            else if (c != '\r')
            {
                row.Add(field.ToString().Replace("\\n", "\n"));
                field.Clear();
                if (c == '\n')
                {
                    if (row.Count > 1 || row[0].Length > 0)
                    {
                        rows.Add(row);
                    }
                    row = new List<string>();
                }
            }
        }
        return rows;
    }
}
