/*
 * Shows the account registration form. Awake finds the two input fields, the register button and
 * the close image, and OnAddListener wires them. The register button rejects a user name that
 * holds CJK characters or listed punctuation, then requires both fields to be 1 to 12 characters.
 * If both pass, it stores them in DataPool, sends the registration through GameBackend, hands over
 * to the platform login screen and destroys itself. The close image returns to the platform
 * selection screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using protocol.v2;
using CALVADOR;
using System.Text.RegularExpressions;
/// <summary>
/// 用户注册UI
/// </summary>
public class PlayerRegisterUI : UIBase
{
    /// <summary>
    /// 用户帐号输入框
    /// </summary>
    UnityEngine.UI.InputField UserNameInputField;
    /// <summary>
    /// 输入密码框
    /// </summary>
    UnityEngine.UI.InputField PasswordInputField;
    /// <summary>
    /// 用户注册按钮
    /// </summary>
    Transform RegisterButton;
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
    /// 判断字符是否是汉字或特殊字符
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private bool IsStringError(string str)
    {
        // Flags any character in the CJK unified ideograph range, or any listed punctuation such
        // as slash, backslash, quote, semicolon or dollar sign. A single match anywhere in the
        // string is enough.
        Regex regChar = new Regex(@"[\u4e00-\u9fbb]");
        Regex regSpecial = new Regex(@"[/\\\^%&',;=?$\x22]+");
        if (regChar.IsMatch(str) || regSpecial.IsMatch(str))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 注册用户
    /// </summary>
    private void OnRegisterBtn()
    {

        // The character check runs first and only on the user name; the password is checked for
        // length alone. For example, "ab/c" is rejected here before any length test.
        if (IsStringError(UserNameInputField.text))
        {
            MessageBox.Prompt(L10N.Localize("账户名不合法!"), 3F);
            return;
        }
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
        // The entered name and password are kept in DataPool alongside the request.
        DataPool.Instance.RegisterName = UserNameInputField.text;
        DataPool.Instance.RegisterPW = PasswordInputField.text;
        GameBackend.RequestRegisterPlayer(UserNameInputField.text, PasswordInputField.text);

        // Same hand-off as login: platform screen, loading indicator, then the form destroys
        // itself.
        LoginByPlatformUI.ShowUI(false);
        LoadingIndicator.Show(string.Empty);
        Destroy(gameObject);
    }
    /// <summary>
    /// 退出
    /// </summary>
    /// <param name="obj"></param>
    private void OnExitBtn(PointerEventData obj)
    {
        // Returns to the platform selection screen, then removes this form.
        SelectionPlatformUI.ShowUI();
        Destroy(gameObject);
    }
    protected override void OnAddListener()
    {
        base.OnAddListener();
        RegisterButton.GetOrAdd<Button>().onClick.AddListener(OnRegisterBtn);
        Img_Exit.GetOrAdd<uEventListener>().PointerClicked += OnExitBtn;
    }
    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        RegisterButton.GetOrAdd<Button>().onClick.RemoveListener(OnRegisterBtn);
    }
    public static void ShowUI()
    {
        CALVADOR.GUIManager.Instance.LoadUI<PlayerRegisterUI>("PlayerRegisterUI", null, false);
        LoadingIndicator.Hide(true);
    }
}
