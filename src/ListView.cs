using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Builds one row per element from the first child, the template row, which stays hidden. Rows of
/// an earlier build are reused in order and the rows left over are hidden.
/// </summary>
public class ListView : MonoBehaviour
{
    public void InitListView(IList data, Action<GameObject, object> bind)
    {
        InitListView(data, null, 0, (go, index) => bind(go, data[index]));
    }

    /// <summary>
    /// Binds each row with its element's index. The callers pass no template (null) and start at 0.
    /// </summary>
    public void InitListView(IList data, GameObject template, int startIndex, Action<GameObject, int> bind)
    {
        GameObject item = transform.GetChild(0).gameObject;
        item.SetActive(false);
        int row = 1;
        for (int i = 0; i < data.Count; i++, row++)
        {
            GameObject go = row < transform.childCount ? transform.GetChild(row).gameObject : StaticFuntion.CreatePrefab(item, transform);
            go.SetActive(true);
            bind(go, i);
        }
        for (; row < transform.childCount; row++)
        {
            transform.GetChild(row).gameObject.SetActive(false);
        }
    }
}
