// Stands in for the screen capture: the "screenshot" is a blank image (a 1x1 white PNG).
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Writes the capture to a PNG file under persistentDataPath and hands back its path and bytes.
/// </summary>
public static class ScreenCapturing
{
    private const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC";

    public static void StartGetCapture(Action<string, byte[]> done)
    {
        byte[] data = Convert.FromBase64String(BlankPng);
        string path = Path.Combine(Application.persistentDataPath, "ScreenCapture.png");
        File.WriteAllBytes(path, data);
        done(path, data);
    }
}
