using UnityEngine;

/// <summary>
/// Copies a template under a parent. The copy keeps the template's active state.
/// </summary>
public static class StaticFuntion
{
    public static GameObject CreatePrefab(GameObject template, Transform parent)
    {
        return Object.Instantiate(template, parent);
    }

    /// <summary>
    /// As CreatePrefab, with the copy's local position at zero and its scale at one.
    /// </summary>
    public static GameObject CreatePrefabSetZero(GameObject template, Transform parent)
    {
        GameObject go = CreatePrefab(template, parent);
        go.transform.Reset();
        return go;
    }
}
