/*
 * Looks up text by key in a JSON string table loaded from Resources Data/Language on first use and
 * kept from then on.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public static class RefLanguage
{
    private static Dictionary<string, string> table;

    public static string GetValue(string key)
    {
        if (table == null)
        {
            table = JsonConvert.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Data/Language").text);
        }
        // A key not in the table throws KeyNotFoundException.
        return table[key];
    }
}
