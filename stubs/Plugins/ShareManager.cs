// Stands in for ShareSDK (WeChat share): writes what would be shared to <persistentDataPath>/share and reports done.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class ShareManager
{
    public static event Action<bool> shareEnd;

    public static void ShareImageSelfChoes(SharePlatformType platform, string title, string text, string imagePath, byte[] imageData)
    {
        File.WriteAllBytes(Write(platform, title, text) + ".png", imageData);
        Done();
    }

    public static void ShareWebPageSelfChoes(SharePlatformType platform, string title, string text)
    {
        Write(platform, title, text);
        Done();
    }

    /// <summary>
    /// Returns the path of the share without extension; the text goes to that path + ".txt".
    /// </summary>
    static string Write(SharePlatformType platform, string title, string text)
    {
        string dir = Path.Combine(Application.persistentDataPath, "share");
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, DateTime.Now.Ticks.ToString());
        File.WriteAllText(path + ".txt", platform + "\n" + title + "\n" + text + "\n");
        return path;
    }

    // The share app reports back on a later frame, after the game's call has returned.
    static void Done()
    {
        CoroutineManager.Add(Report());
    }

    static IEnumerator Report()
    {
        yield return null;
        if (shareEnd != null)
            shareEnd(true);
    }
}
