/*
 * Checks and masks banned words, which are loaded once on first use from a text resource with one
 * word per line, skipping blank lines.
 */
using System;
using UnityEngine;

/// <summary>
/// 敏感词过滤: the banned words are the lines of Resources/Config/SensitiveWords.txt, matched ignoring case.
/// </summary>
public static class SensitiveWordFilter
{
    private static string[] words;

    private static string[] Words
    {
        get
        {
            if (words == null)
            {
                words = Resources.Load<TextAsset>("Config/SensitiveWords").text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            return words;
        }
    }

    public static bool Lawful(string text)
    {
        foreach (string word in Words)
        {
            // The first match is enough; with no words every text passes.
            if (text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return false;
            }
        }
        return true;
    }

    public static string FilteringString(string text)
    {
        foreach (string word in Words)
        {
            // Each match becomes as many asterisks as it has characters, e.g. "abc" turns "xABCy"
            // into "x***y".
            text = text.Replace(word, new string('*', word.Length), StringComparison.OrdinalIgnoreCase);
        }
        return text;
    }
}
