/*
 * Between the base class's OnAddListener and OnRemoveListener hooks, the screen listens to its
 * create button and to GameBackend.createRoleEvent. OnCreate checks the typed name and sends
 * RequestCreateRole, and OnCreateRole follows with RequestEnterWorld.
 */
using UnityEngine;
using UnityEngine.UI;
using protocol.v2;
using CALVADOR;

/// <summary>
/// 创建角色: shown on the first world login. The name follows ChangeNameUI's rules; once the
/// server has answered, the player enters the world.
/// </summary>
public class CreateCharacterUI : UIBase
{
    InputField NameInputField;
    Transform Btn_Create;

    void Awake()
    {
        NameInputField = transform.Find("NameInputField").GetOrAdd<InputField>();
        Btn_Create = transform.Find("Btn_Create");
        Btn_Create.SetText(L10N.Localize("创建角色"));
    }

    void OnCreate()
    {
        // The checks stop at the first failure, so an empty name meets the filter before it
        // reaches the empty-name check.
        if (!SensitiveWordFilter.Lawful(NameInputField.text))
        {
            MessageBox.Prompt(L10N.Localize("角色名不合法"), 3);
            return;
        }
        // Length counts UTF-16 chars, so a 10-character Chinese name passes and an 11-character
        // one is refused.
        if (NameInputField.text.Length > 10)
        {
            MessageBox.Prompt(L10N.Localize("角色名超出了长度"), 3);
            return;
        }
        if (NameInputField.text.Length == 0)
        {
            MessageBox.Prompt(L10N.Localize("不能为空！"), 3);
            return;
        }
        CreateRoleRequest request = new CreateRoleRequest();
        request.name = NameInputField.text;
        GameBackend.RequestCreateRole(request);
    }

    void OnCreateRole(CreateRoleAnswer answer)
    {
        // The answer's fields are not read here.
        GameBackend.RequestEnterWorld();
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        Btn_Create.GetOrAdd<Button>().onClick.AddListener(OnCreate);
        GameBackend.createRoleEvent += OnCreateRole;
    }

    protected override void OnRemoveListener()
    {
        // Removing what OnAddListener added matters for the static event, which would otherwise
        // keep this screen's handler alive.
        base.OnRemoveListener();
        Btn_Create.GetOrAdd<Button>().onClick.RemoveListener(OnCreate);
        GameBackend.createRoleEvent -= OnCreateRole;
    }

    public static void ShowUI()
    {
        GUIManager.Instance.LoadUI<CreateCharacterUI>("CreateCharacterUI");
    }
}
