/*
 * Child dialog that takes a code typed into its input field and sends it to the backend. Awake
 * finds the field and both buttons by child name, and OnAddListener wires the buttons. Either
 * button destroys the dialog once its action has run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using protocol.v2;
using DG.Tweening;
using CALVADOR;

public class CDKeyUI : UIBase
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

    private void OnChangeName()
    {
        // The text is sent as typed, with no checks on length or content. The dialog closes at
        // once without waiting for a reply.
        GameBackend.RequestCDKey(UserNameInputField.text);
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
        GUIManager.Instance.ShowChildUI<CDKeyUI>("CDKeyUI");
    }

}
