using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Key to English text, read once from Resources/Texts/en.txt (one `key=value` a line).
/// </summary>
public static class TextManager
{
    public static Dictionary<string, string> translate;

    static TextManager()
    {
        translate = new Dictionary<string, string>();
        TextAsset asset = (TextAsset)Resources.Load("Texts/en");
        string[] lines = asset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < lines.Length; i++)
        {
            int split = lines[i].IndexOf('=');
            translate[lines[i].Substring(0, split)] = lines[i].Substring(split + 1);
        }
    }
}
