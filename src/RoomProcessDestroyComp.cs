/*
 * Destroys its game object when the current RoomMode reports an exec game notify for
 * CloseOperProcess. It listens only while enabled, and only when the current mode is a RoomMode.
 */
using UnityEngine;
using protocol.v2;

public class RoomProcessDestroyComp : MonoBehaviour
{
    OperProcessType closeOperProcess;
    public OperProcessType CloseOperProcess { get { return closeOperProcess; } set { closeOperProcess = value; } }
    void OnEnable()
    {
        var mode = GameMode.currentMode as RoomMode;
        if (mode != null)
        {
            mode.execGameNotifyEvent += OnExecGameNotifyEvent;
        }

    }
    void OnDisable()
    {
        var mode = GameMode.currentMode as RoomMode;
        if (mode != null)
        {
            mode.execGameNotifyEvent -= OnExecGameNotifyEvent;
        }
    }
    void OnExecGameNotifyEvent(ExecGameNotify obj)
    {
        // With None, the first notify of any process closes it; otherwise only a matching
        // operProcess does.
        if (closeOperProcess == OperProcessType.None || obj.data.operProcess == (int)CloseOperProcess)
        {
            Destroy(gameObject);
        }
    }
}
