/*
 * Extension helpers that find or add components, set the active state and Text, create and destroy
 * children, and reset local transforms; the Text setters add a Text component when none exists.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shortcuts on Transform and GameObject used by every screen.
/// </summary>
public static class TransformExtension
{
    public static T GetOrAdd<T>(this Component component) where T : Component
    {
        return component.gameObject.GetOrAdd<T>();
    }

    public static T GetOrAdd<T>(this GameObject go) where T : Component
    {
        // Returns the existing component when there is one and otherwise adds one, so repeated
        // calls reuse a single component.
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    public static Transform SetActive(this Transform t, bool active)
    {
        t.gameObject.SetActive(active);
        return t;
    }

    public static void SetText(this Transform t, string text)
    {
        t.GetOrAdd<Text>().text = text;
    }

    public static void SetTextColor(this Transform t, Color color)
    {
        t.GetOrAdd<Text>().color = color;
    }

    /// <summary>
    /// Instantiate with a parent keeps the prefab's local values relative to that parent.
    /// </summary>
    public static Transform AddChild(this Transform parent, GameObject prefab)
    {
        return Object.Instantiate(prefab, parent).transform;
    }

    public static void DestroyChildren(this Transform t)
    {
        // Object.Destroy waits until the end of the frame, so destroying children while
        // enumerating them doesn't skip any.
        foreach (Transform child in t)
        {
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Resets the local position and scale, e.g. after SetParent.
    /// </summary>
    public static void Reset(this Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
    }

    public static Transform FindChild(this GameObject go, string path)
    {
        return go.transform.Find(path);
    }
}
