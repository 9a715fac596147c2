/*
 * Lets the player pick a login platform and starts the login with it. Awake stores the live screen
 * in a static so CloseUI can destroy it from elsewhere. Each button calls Select with its own
 * MultiPlatformType, which sets the platform in PlatformManager and initializes it. Only when
 * initialization succeeds does it ask the current LogonMode to authenticate again.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;

/// <summary>
/// 选择登录方式: guest, WeChat, QQ or account. The pick becomes the current platform and the login
/// goes on through LogonMode.ReAuthenticate, which closes this screen.
/// </summary>
public class SelectionPlatformUI : UIBase
{
    static SelectionPlatformUI Instance;

    Transform Btn_Visitor;
    Transform Btn_WeiXin;
    Transform Btn_QQ;
    Transform Btn_Player;

    void Awake()
    {
        // Lets the static CloseUI reach the screen without a reference; a later Awake replaces it.
        Instance = this;
        Btn_Visitor = transform.Find("Btn_Visitor");
        Btn_WeiXin = transform.Find("Btn_WeiXin");
        Btn_QQ = transform.Find("Btn_QQ");
        Btn_Player = transform.Find("Btn_Player");
        Btn_Visitor.SetText(L10N.Localize("游客登录"));
        Btn_WeiXin.SetText(L10N.Localize("微信登录"));
        Btn_QQ.SetText(L10N.Localize("QQ登录"));
        Btn_Player.SetText(L10N.Localize("账号登录"));
    }

    void OnVisitor()
    {
        Select(MultiPlatformType.Visitor);
    }

    void OnWeiXin()
    {
        Select(MultiPlatformType.WeiXin);
    }

    void OnQQ()
    {
        Select(MultiPlatformType.QQ);
    }

    void OnPlayer()
    {
        Select(MultiPlatformType.Player);
    }

    void Select(MultiPlatformType type)
    {
        PlatformManager.type = type;
        PlatformManager.SetPlatformByName();
        // The result is recorded under the platform name whether it succeeds or not; on failure
        // the screen stays open and nothing else happens.
        PlatformManager.Current.Init(delegate(bool result)
        {
            PlatformManager.platformInits[PlatformManager.PlatformName] = result;
            if (result)
            {
                ((LogonMode)GameMode.currentMode).ReAuthenticate();
            }
        });
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        Btn_Visitor.GetOrAdd<Button>().onClick.AddListener(OnVisitor);
        Btn_WeiXin.GetOrAdd<Button>().onClick.AddListener(OnWeiXin);
        Btn_QQ.GetOrAdd<Button>().onClick.AddListener(OnQQ);
        Btn_Player.GetOrAdd<Button>().onClick.AddListener(OnPlayer);
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        Btn_Visitor.GetOrAdd<Button>().onClick.RemoveListener(OnVisitor);
        Btn_WeiXin.GetOrAdd<Button>().onClick.RemoveListener(OnWeiXin);
        Btn_QQ.GetOrAdd<Button>().onClick.RemoveListener(OnQQ);
        Btn_Player.GetOrAdd<Button>().onClick.RemoveListener(OnPlayer);
    }

    public static void ShowUI()
    {
        GUIManager.Instance.LoadUI<SelectionPlatformUI>("SelectionPlatformUI", null, false);
    }

    public static void CloseUI()
    {
        // Unity's equality treats a destroyed object as null, so calling this again after the
        // screen is gone does nothing.
        if (Instance != null)
        {
            Destroy(Instance.gameObject);
        }
    }
}
