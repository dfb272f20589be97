using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class eXtendsString
{
    /// <summary>
    /// "RRGGBB" or "#RRGGBB" to an opaque colour.
    /// </summary>
    public static Color ToColor(string hex)
    {
        hex = hex.Trim().TrimStart('#');
        int r = int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        int g = int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        int b = int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        return new Color(r / 255f, g / 255f, b / 255f);
    }

    /// <summary>
    /// Replaces every key of toReplace by its value in one pass from left to right. At each place
    /// the longest matching key wins, so an escape such as "\[" goes before "[", and replaced text
    /// is not replaced again.
    /// </summary>
    public static string Replace(string text, Dictionary<string, string> toReplace)
    {
        if (string.IsNullOrEmpty(text)) return text;
        List<string> keys = new List<string>(toReplace.Keys);
        keys.RemoveAll(k => k.Length == 0);
        keys.Sort((a, b) => b.Length.CompareTo(a.Length));
        StringBuilder result = new StringBuilder();
        int i = 0;
        while (i < text.Length)
        {
            string match = null;
            foreach (string key in keys)
            {
                if (string.CompareOrdinal(text, i, key, 0, key.Length) == 0)
                {
                    match = key;
                    break;
                }
            }
            if (match == null)
            {
                result.Append(text[i]);
                i++;
            }
            else
            {
                result.Append(toReplace[match]);
                i += match.Length;
            }
        }
        return result.ToString();
    }
}
