using System;
using UnityEngine;

/// <summary>
/// Paged horizontal scroll view. Pages are turned by touch, which does not exist here, so the page
/// set by InitPage stays and OnPageChanged is not raised.
/// </summary>
public class ScrollPage : MonoBehaviour
{
    public Action<int, int> OnPageChanged;
    public int page;

    public void InitPage(int index)
    {
        page = index;
    }
}
