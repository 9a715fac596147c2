using UnityEngine;
using UnityEngine.UI;
using CALVADOR;
using SimpleJSON;

/// <summary>
/// The rules of a 6, 9 or 12 player table, from the guide texts shipped with the game (keyed by the
/// seat count, which is the value of each CreateTeamType name for that table).
/// </summary>
public class PlayingMethodUI : UIBase
{
    protocol.v2.CreateTeamType type;
    Transform Txt_Content;
    Transform Btn_Close;

    void Awake()
    {
        Txt_Content = transform.Find("Txt_Content");
        Btn_Close = transform.Find("Btn_Close");
    }

    protected override void InitUI()
    {
        base.InitUI();
        Txt_Content.SetText(JSON.Parse(Resources.Load<TextAsset>("GuideText").text)[((int)type).ToString()]);
        Btn_Close.Find("Text").SetText("关闭");
    }

    void OnBtn_CloseClick()
    {
        Destroy(gameObject);
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        Btn_Close.GetOrAdd<Button>().onClick.AddListener(OnBtn_CloseClick);
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        Btn_Close.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_CloseClick);
    }

    public static void ShowUI(protocol.v2.CreateTeamType type)
    {
        GUIManager.Instance.ShowChildUI<PlayingMethodUI>("PlayingMethodUI", (PlayingMethodUI script) =>
        {
            script.type = type;
        });
    }
}
