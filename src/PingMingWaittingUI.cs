/*
 * A single waiting tip: ShowUI does nothing while an instance is alive, because Awake records that
 * instance in the static ui field. It destroys itself on any execGameNotifyEvent whose dayornight
 * is not 1, and base.OnAddListener also adds RoomTipUI's own close rule. In PVP match mode, each
 * enable hides the third child under Image.
 */
using UnityEngine;
using protocol.v2;
using CALVADOR;

/// <summary>
/// 等待投票
/// 当投票时显示出来，投票后消失，每个玩家本地弹
/// 只在开启游戏室抽身份提示时使用
/// </summary>
public class PingMingWaittingUI : RoomTipUI
{
    private static PingMingWaittingUI ui;

    private void Awake()
    {
        ui = this;
    }

    private void OnEnable()
    {
        if (DataPool.Instance.PlayerMode == CreateTeamType.CreateTeamType_PVPMatch)
        {
            transform.Find(("Image")).GetChild(2).SetActive(false);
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

    private void OnExecGameNotifyEvent(ExecGameNotify obj)
    {
        if (obj.data.dayornight != 1)
        {
            Object.Destroy(gameObject);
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
    protected override void InitUI()
    {
        base.InitUI();
    }



    public static void ShowUI()
    {
        // Unity's bool test on ui turns false once the earlier instance has been destroyed, and
        // then a new tip can be shown.
        if (ui)
        {
            return;
        }
        GUIManager.Instance.ShowChildUI<PingMingWaittingUI>("PingMingWaittingUI");
    }

}
