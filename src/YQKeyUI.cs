/*
 * Six-character code dialog. A confirm click checks the input length; if it is wrong, a prompt
 * appears and the dialog stays open. Otherwise the text is sent with GameBackend.RequestChangeName
 * and the dialog is destroyed. Cancel destroys it without sending anything. The listeners are
 * added in OnAddListener and removed in OnRemoveListener.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;
using protocol.v2;
public class YQKeyUI : UIBase
{

    InputField UserNameInputField;
    Transform CancelButton;
    Transform ChangeNameBtn;

    void Awake()
    {
        UserNameInputField = transform.Find("UserNameInputField").GetOrAdd<InputField>();
        CancelButton = transform.Find("CancelButton");
        ChangeNameBtn = transform.Find("ChangeNameBtn");
    }

    protected override void InitUI()
    {
        base.InitUI();

    }

    void OnCancelButton()
    {
        Destroy(gameObject);
    }

    void OnChangeName()
    {
       // Length counts UTF-16 characters: "abc123" passes, while "abc12" and "abc1234" show the
       // prompt.
       if(UserNameInputField.text.Length !=6)
        {
            MessageBox.Prompt(L10N.Localize("邀请码不合法！"));
            return;
        }
        GameBackend.RequestChangeName(UserNameInputField.text);
        Destroy(gameObject);
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();

        ChangeNameBtn.GetOrAdd<Button>().onClick.AddListener(OnChangeName);
        CancelButton.GetOrAdd<Button>().onClick.AddListener(OnCancelButton);

    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        ChangeNameBtn.GetOrAdd<Button>().onClick.RemoveListener(OnChangeName);
        CancelButton.GetOrAdd<Button>().onClick.RemoveListener(OnCancelButton);

    }



    public static void ShowUI()
    {
        GUIManager.Instance.ShowChildUI<YQKeyUI>("YQKeyUI");
    }

}
