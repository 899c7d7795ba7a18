using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// Localized text tables from Texts/&lt;table&gt;.json; each key holds its "en" and "cn" text.
/// </summary>
public static class TextManager
{
    static private readonly Dictionary<string, JsonData> _tables = new Dictionary<string, JsonData>();

    /// <summary>Reads the updated copy if there is one; the read completes on the next frame.</summary>
    static public IEnumerator LoadTexts(string table)
    {
        _tables[table] = JsonMapper.ToObject(File.ReadAllText(DynamicResourceManager.GetResourcePath("Texts/" + table + ".json")));
        yield return null;
    }

    /// <summary>In Chinese on a Chinese system, otherwise in English.</summary>
    static public string GetLocalizedText(string key, string table)
    {
        bool isChinese = Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified
            || Application.systemLanguage == SystemLanguage.ChineseTraditional;
        return (string)_tables[table][key][isChinese ? "cn" : "en"];
    }
}
