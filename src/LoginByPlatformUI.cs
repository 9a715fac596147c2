using UnityEngine;
using UnityEngine.UI;
using CALVADOR;

/// <summary>
/// 登录界面: the screen behind the account forms while the login runs. "开始游戏" logs in again
/// with the current platform; "切换账号" logs out of it and lets the player pick another.
/// </summary>
public class LoginByPlatformUI : UIBase
{
    Transform Btn_Start;
    Transform Btn_SwitchAccount;

    void Awake()
    {
        Btn_Start = transform.Find("Btn_Start");
        Btn_SwitchAccount = transform.Find("Btn_SwitchAccount");
        Btn_Start.SetText(L10N.Localize("开始游戏"));
        Btn_SwitchAccount.SetText(L10N.Localize("切换账号"));
    }

    void OnStart()
    {
        ((LogonMode)GameMode.currentMode).TryLoginRegionServer();
    }

    void OnSwitchAccount()
    {
        ((LogonMode)GameMode.currentMode).LogoutAccount();
        SelectionPlatformUI.ShowUI();
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        Btn_Start.GetOrAdd<Button>().onClick.AddListener(OnStart);
        Btn_SwitchAccount.GetOrAdd<Button>().onClick.AddListener(OnSwitchAccount);
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        Btn_Start.GetOrAdd<Button>().onClick.RemoveListener(OnStart);
        Btn_SwitchAccount.GetOrAdd<Button>().onClick.RemoveListener(OnSwitchAccount);
    }

    /// <summary>
    /// showStart is false while a login is under way or no platform is chosen.
    /// </summary>
    public static void ShowUI(bool showStart = true)
    {
        GUIManager.Instance.LoadUI<LoginByPlatformUI>("LoginByPlatformUI", (ui) =>
        {
            ui.Btn_Start.SetActive(showStart);
        });
    }
}
