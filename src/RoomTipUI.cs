/*
 * Base for room tips. Each tip that runs this InitUI destroys the previous LastUI and then records
 * itself, so the tips that do so replace one another. While its listeners are added, a tip also
 * closes on any execGameNotifyEvent that passes the CloseOperProcess rule. Subclasses keep these
 * rules by calling base.InitUI, base.OnAddListener and base.OnRemoveListener.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;

public class RoomTipUI : UIBase
{
    /// <summary>
    /// 记录上一个UI
    /// </summary>
    public static GameObject LastUI;

    /// <summary>
    /// 关闭的条件(包含任意操作)
    /// 设置(OperProcessType.None) 包含任意操作
    /// </summary>
    private OperProcessType closeOperProcess;

    protected override void InitUI()
    {
        base.InitUI();

        // Unity's bool test skips a LastUI that is already destroyed, for example by its own timed
        // Destroy.
        if (LastUI)
        {
            Object.Destroy(LastUI.gameObject);
        }

        LastUI = gameObject;
    }

    public OperProcessType CloseOperProcess
    {
        get
        {
            return closeOperProcess;
        }

        set
        {
            closeOperProcess = value;
        }
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        RoomMode mode = GameMode.currentMode as RoomMode;
        if (mode != null)
        {
            mode.execGameNotifyEvent += OnExecGameNotifyEvent;
        }
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        RoomMode mode = GameMode.currentMode as RoomMode;
        if (mode != null)
        {
            mode.execGameNotifyEvent -= OnExecGameNotifyEvent;
        }
    }

    private void OnExecGameNotifyEvent(protocol.v2.ExecGameNotify obj)
    {
        // None closes the tip on every notify. Any other value closes it only when
        // operProcess matches.
        if (CloseOperProcess == OperProcessType.None || obj.data.operProcess == (int)CloseOperProcess)
        {
            Object.Destroy(gameObject);
        }
    }
}
