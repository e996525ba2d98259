/*
 * Looks up text by key in a table read once, on the first call, from the Localization text
 * resource; an unknown key is returned unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Localizator
{
    static Dictionary<string, string> table;

    public static string GetString(string key)
    {
        if (table == null)
        {
            table = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>("Localization");
            string[] lines = asset != null ? asset.text.Split('\n') : new string[0];
            foreach (string line in lines)
            {
                int eq = line.IndexOf('=');
                // Lines with no '=' or with '=' first are skipped, and a repeated key keeps its
                // last value.
                if (eq > 0)
                {
                    table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
        }
        string text;
        return table.TryGetValue(key, out text) ? text : key;
    }
}
