/*
 * Shows the account login form. Awake finds the two input fields and three controls, and
 * OnAddListener wires them to handlers. The login button checks that both fields hold 1 to 12
 * characters, then sends the request through GameBackend. It then subscribes a handler that does
 * nothing but unsubscribe itself, shows the platform login screen with false, shows the loading
 * indicator and destroys the form. The register and close controls swap to the registration or
 * platform selection screen and destroy this one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using protocol.v2;
using CALVADOR;
using System.Text.RegularExpressions;
using System.Text;
/// <summary>
/// 用户登陆UI
/// </summary>
public class PlayerLoginUI : UIBase
{
    /// <summary>
    /// 登陆用户名输入框
    /// </summary>
    UnityEngine.UI.InputField UserNameInputField;
    /// <summary>
    /// 登陆密码输入框
    /// </summary>
    UnityEngine.UI.InputField PasswordInputField;
    /// <summary>
    /// 用户注册按钮
    /// </summary>
    Transform RegisterButton;
    /// <summary>
    /// 登陆按钮
    /// </summary>
    Transform LoginBtn;
    /// <summary>
    /// 退出按钮
    /// </summary>
    Transform Img_Exit;


    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        UserNameInputField = transform.Find("UserNameInputField").GetOrAdd<InputField>();
        PasswordInputField = transform.Find("PasswordInputField").GetOrAdd<InputField>();
        RegisterButton = transform.Find("RegisterButton");
        LoginBtn = transform.Find("LoginBtn");
        Img_Exit = transform.Find("BGImage/Ima_Guanbi");
    }
    /// <summary>
    /// 初始UI
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
    }
    /// <summary>
    /// 点击打开用户注册界面
    /// </summary>
    private void OnRegisterBtn()
    {

        // Closes this form, then opens the registration form in its place.
        Destroy(gameObject);
        PlayerRegisterUI.ShowUI();
    }

    private static bool IsHanZi(string ch)
    {
        byte[] bytes = System.Text.Encoding.Default.GetBytes(ch);
        if (bytes.Length == 2)
        {
            //汉字
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断字符串是否只包含字母、数字和汉字
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private bool IsEmptyOrError(string str)
    {
        Regex testURL = new Regex(@"[a-zA-z]+://[^s]*");
        Regex regSpecial = new Regex(@"[/\\\^%&',;=?$\x22]+");
        Regex regChar = new Regex(@"[()（）a-zA-z0-9\u4e00-\u9fa5]+");
        if (regSpecial.IsMatch(str) || !regChar.IsMatch(str))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 判断字符是否是汉字或特殊字符
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private bool IsStringError(string str)
    {
        Regex regChar = new Regex(@"[\u4e00-\u9fbb]");
        Regex regSpecial = new Regex(@"[/\\\^%&',;=?$\x22]+");
        if (regChar.IsMatch(str) || regSpecial.IsMatch(str))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 登陆到游戏服务器
    /// </summary>
    private void OnLogin()
    {

        // The too-long check comes before the empty check, and each covers both fields. A
        // 13-character name gets the too-long prompt even when the password is empty. On either
        // prompt the form stays open and nothing is sent.
        if (UserNameInputField.text.Length > 12 || PasswordInputField.text.Length > 12)
        {
            MessageBox.Prompt(L10N.Localize("账户名或密码太长!"), 3F);
            return;
        }
        if (UserNameInputField.text.Length == 0 || PasswordInputField.text.Length == 0)
        {
            MessageBox.Prompt(L10N.Localize("账户名或密码不能为空！"), 3F);
            return;
        }

        GameBackend.RequestLogin(UserNameInputField.text, PasswordInputField.text, "OFFICE");
        // Subscribed after the request has been sent; the handler removes itself on the first
        // login event it receives.
        GameBackend.loginEvent += OnLoginResponse;

        // Once the request is out, control passes to the platform login screen and the loading
        // indicator, and this form destroys itself. Both prompt paths above return before reaching
        // here.
        LoginByPlatformUI.ShowUI(false);

        LoadingIndicator.Show(string.Empty);
        Destroy(gameObject);
    }
    /// <summary>
    /// 登陆到游戏服务器回调应答
    /// </summary>
    /// <param name="obj"></param>
    void OnLoginResponse(bool obj)
    {
        // Its only work is to unsubscribe, so it runs at most once per login attempt.
        GameBackend.loginEvent -= OnLoginResponse;
    }

    /// <summary>
    /// 关闭
    /// </summary>
    /// <param name="obj"></param>
    private void OnExitBtn(PointerEventData obj)
    {
        // Returns to the platform selection screen, then removes this form.
        SelectionPlatformUI.ShowUI();
        Destroy(gameObject);
    }
    /// <summary>
    /// Login and register go through the Button onClick events; the close image uses the
    /// uEventListener PointerClicked event.
    /// </summary>
    protected override void OnAddListener()
    {
        base.OnAddListener();
        LoginBtn.GetOrAdd<Button>().onClick.AddListener(OnLogin);
        RegisterButton.GetOrAdd<Button>().onClick.AddListener(OnRegisterBtn);
        Img_Exit.GetOrAdd<uEventListener>().PointerClicked += OnExitBtn;
    }
    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        LoginBtn.GetOrAdd<Button>().onClick.RemoveListener(OnLogin);
        RegisterButton.GetOrAdd<Button>().onClick.RemoveListener(OnRegisterBtn);
    }
    public static void ShowUI()
    {
        CALVADOR.GUIManager.Instance.LoadUI<PlayerLoginUI>("PlayerLoginUI", null, false);
        LoadingIndicator.Hide(true);
    }
}
