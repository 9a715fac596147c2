using System;
using UnityEngine;
using UnityEngine.EventSystems;
using protocol.v2;

/// <summary>
/// A click on this object opens the profile of the player given to AddListener, then raises
/// PointerClicked.
/// </summary>
public class ClickAndLookInformation : MonoBehaviour
{
    public event Action<PointerEventData> PointerClicked;
    FriendData friendData;

    /// <summary>
    /// Clears the click subscribers, so callers subscribe after it.
    /// </summary>
    public void AddListener(FriendData friendData)
    {
        this.friendData = friendData;
        PointerClicked = null;
        transform.GetOrAdd<uEventListener>().Reset().PointerClicked += OnClick;
    }

    void OnClick(PointerEventData eventData)
    {
        StrangerInformation.ShowUI(friendData.uid);
        if (PointerClicked != null)
        {
            PointerClicked(eventData);
        }
    }
}
