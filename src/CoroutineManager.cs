using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that is not a MonoBehaviour, on a host object that outlives scene
/// loads.
/// </summary>
public class CoroutineManager : MonoBehaviour
{
    static CoroutineManager host;

    public static void Add(IEnumerator routine)
    {
        if (host == null)
        {
            GameObject go = new GameObject("CoroutineManager");
            DontDestroyOnLoad(go);
            host = go.AddComponent<CoroutineManager>();
        }
        host.StartCoroutine(routine);
    }
}
