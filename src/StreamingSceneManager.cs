using System;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene, then reports back once it is in place (the frame after the load).
/// </summary>
public static class StreamingSceneManager
{
    public static void LoadingScene(string scene, Action<float> onProgress, Action<bool> onDone)
    {
        SceneManager.LoadScene(scene);
        CoroutineManager.Add(Loaded(onProgress, onDone));
    }

    private static IEnumerator Loaded(Action<float> onProgress, Action<bool> onDone)
    {
        yield return null;
        if (onProgress != null) onProgress(1f);
        if (onDone != null) onDone(true);
    }
}
