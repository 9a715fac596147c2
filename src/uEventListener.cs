using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Relays pointer events to the handlers added to it, with the listener's object as pointerPress.
/// parameter carries the caller's payload; Reset drops the handlers and keeps it.
/// </summary>
public class uEventListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public event Action<PointerEventData> PointerClicked;
    public event Action<PointerEventData> PointerDown;
    public event Action<PointerEventData> PointerUp;

    public object parameter { get; set; }

    public uEventListener Reset()
    {
        PointerClicked = null;
        PointerDown = null;
        PointerUp = null;
        return this;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Raise(PointerClicked, eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Raise(PointerDown, eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Raise(PointerUp, eventData);
    }

    void Raise(Action<PointerEventData> handler, PointerEventData eventData)
    {
        eventData.pointerPress = gameObject;
        if (handler != null)
        {
            handler(eventData);
        }
    }
}
