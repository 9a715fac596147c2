// Stand-in for Unity's static services: Debug (to stderr), Application, Screen, Input, Time, Random, Mathf, AudioListener, Gizmos.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message ?? "Null");
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + (message ?? "Null"));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + (message ?? "Null"));
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        // The device the game ships for; it decides which of the game's platform branches run.
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(Engine.Checkout, "Assets", "StreamingAssets"); }
        }

        public static string persistentDataPath
        {
            get { return Engine.dataDir; }
        }

        public static void Quit()
        {
            // Only sets a flag here, unlike Unity's player, which shuts the application down.
            Engine.quit = true;
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 1280 here, unlike Unity, which reports the current screen or window width.
            get { return 1280; }
        }

        public static int sleepTimeout { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(key.ToString());
        }

        public static bool GetKeyDown(string name)
        {
            return Engine.keysDown.Contains(name.ToLowerInvariant());
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        public static int Range(int min, int max)
        {
            return System.Random.Shared.Next(min, max);
        }
    }

    public static class Mathf
    {
        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public static class Gizmos
    {
        // Gizmos are drawn in the editor's scene view only.
        public static void DrawIcon(Vector3 center, string name, bool allowScaling)
        {
        }
    }
}
