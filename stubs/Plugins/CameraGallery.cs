// Stands in for the device camera and photo gallery: hands back the newest image in <persistentDataPath>/gallery.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class CameraGallery
{
    /// <summary>
    /// An empty gallery first gets a blank 1x1 PNG.
    /// </summary>
    public static string GetImage()
    {
        string dir = Path.Combine(Application.persistentDataPath, "gallery");
        Directory.CreateDirectory(dir);
        string file = Directory.GetFiles(dir, "*.png").OrderBy(File.GetLastWriteTimeUtc).LastOrDefault();
        if (file == null)
        {
            file = Path.Combine(dir, "blank.png");
            File.WriteAllBytes(file, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
        }
        return file;
    }
}
