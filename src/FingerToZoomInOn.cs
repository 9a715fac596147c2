using System;
using UnityEngine;

/// <summary>
/// Pinch zoom on an album photo, raising OperatorAction(true) while a zoom runs. Zooming is done by
/// touch, which does not exist here, so the component only keeps its state.
/// </summary>
public class FingerToZoomInOn : MonoBehaviour
{
    public Action<bool> OperatorAction;
}
