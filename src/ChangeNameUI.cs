/*
 * Child dialog for renaming the local player. A click on the confirm button runs the typed name
 * through a chain of checks, and a rename request goes to the backend only when every check
 * passes. Cancel, or a request that was sent, destroys the dialog.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using protocol.v2;
using DG.Tweening;
using CALVADOR;

public class ChangeNameUI : UIBase
{
    private InputField UserNameInputField;
    private Transform CancelButton;
    private Transform ChangeNameBtn;

    private void Awake()
    {
        UserNameInputField = transform.Find("UserNameInputField").GetOrAdd<InputField>();
        CancelButton = transform.Find("CancelButton");
        ChangeNameBtn = transform.Find("ChangeNameBtn");

    }

    protected override void InitUI()
    {
        base.InitUI();
    }

    private void OnCancelButton()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Checks run in this order and stop at the first failure: same as the current name, rejected
    /// by SensitiveWordFilter, longer than 10 characters, then empty. A failure shows a
    /// three-second prompt and keeps the dialog open. An empty name therefore reaches the filter
    /// before the empty check.
    /// </summary>
    private void OnChangeName()
    {
        if (UserNameInputField.text == DataPool.Instance.localPlayer.name)
        {
            MessageBox.Prompt("和当前昵称相同".Localize(), 3);
            return;
        }
        if (!SensitiveWordFilter.Lawful(UserNameInputField.text))
        {
            MessageBox.Prompt("角色名不合法".Localize(), 3);
            return;
        }
        if (UserNameInputField.text.Length > 10)
        {
            MessageBox.Prompt("角色名超出了长度".Localize(), 3);
            return;
        }
        if (UserNameInputField.text.Length == 0)
        {
            MessageBox.Prompt("不能为空！".Localize(), 3);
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
        GUIManager.Instance.ShowChildUI<ChangeNameUI>("ChangeNameUI");
    }

}
