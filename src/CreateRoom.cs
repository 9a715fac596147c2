/*
 * Shows a panel of three buttons, each picking one CreateTeamType, plus a close control. A click
 * on one of the three stores its type in DataPool.Instance.PlayerMode and then sends
 * GameBackend.RequestCreateTeam with that same stored value. The close control destroys the
 * panel's GameObject. Child paths are resolved once in Awake, and OnAddListener and
 * OnRemoveListener attach and detach the same handlers in matching pairs.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;
using protocol.v2;

public class CreateRoom : UIBase
{
    Transform Btn_6renju;
    Transform Btn_9renju;
    Transform Btn_12renju;
    Transform Btn_guanbi;
    Transform Ima_guanbi;

    void Awake()
    {
        // Paths are relative to this panel's transform, and Find returns null for a path that does
        // not exist.
        Btn_6renju = transform.Find("Ima_beijing/Btn_6renju");
        Btn_9renju = transform.Find("Ima_beijing/Btn_9renju");
        Btn_12renju = transform.Find("Ima_beijing/Btn_12renju");
        Btn_guanbi = transform.Find("Btn_guanbi");
    }

    protected override void OnAddListener()
    {
        Btn_6renju.GetOrAdd<Button>().onClick.AddListener(But_Create6);
        Btn_9renju.GetOrAdd<Button>().onClick.AddListener(But_Create9);
        Btn_12renju.GetOrAdd<Button>().onClick.AddListener(But_Create12);
        Btn_guanbi.GetOrAdd<uEventListener>().PointerClicked += But_Exit;
    }

    protected override void OnRemoveListener()
    {
        Btn_6renju.GetOrAdd<Button>().onClick.RemoveListener(But_Create6);
        Btn_9renju.GetOrAdd<Button>().onClick.RemoveListener(But_Create9);
        Btn_12renju.GetOrAdd<Button>().onClick.RemoveListener(But_Create12);
        Btn_guanbi.GetOrAdd<uEventListener>().PointerClicked -= But_Exit;
    }

    /// <summary>
    /// 创建六人局队伍
    /// </summary>
    private void But_Create6()
    {
        // PlayerMode is written before the request, so the request and any later reader of
        // DataPool see the same mode.
        DataPool.Instance.PlayerMode = CreateTeamType.BaoChengMode;
        // 请求创建队伍
        GameBackend.RequestCreateTeam(DataPool.Instance.PlayerMode);
    }

    /// <summary>
    /// 创建九人局队伍
    /// </summary>
    private void But_Create9()
    {
        DataPool.Instance.PlayerMode = CreateTeamType.LanZiMode;
        // 请求创建队伍
        GameBackend.RequestCreateTeam(DataPool.Instance.PlayerMode);
    }

    /// <summary>
    /// 创建十二人局队伍
    /// </summary>
    private void But_Create12()
    {
        DataPool.Instance.PlayerMode = CreateTeamType.ShiErRenMode;
        // 请求创建队伍
        GameBackend.RequestCreateTeam(DataPool.Instance.PlayerMode);
    }

    private void But_Exit(UnityEngine.EventSystems.PointerEventData obj)
    {
        Debug.Log("退出");
        // Destroying the GameObject removes the whole panel, not just this component.
        Destroy(this.gameObject);
    }


    /// <summary>
    /// 组队界面
    /// </summary>
    public static void Createfj()
    {
        // The callback argument is null, so no setup runs after loading, unlike
        // CreateRoomUI.ShowUI, which passes MainUI in its callback.
        GUIManager.Instance.ShowChildUI<CreateRoom>("Create_Room", null);
    }

    MainUI mainUI;
    public void SetData(MainUI _mainUI)
    {
        mainUI = _mainUI;
    }
}
