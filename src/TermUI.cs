using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

/// <summary>
/// The game terms panel inside NoviceGuideUI. It starts hidden; NoviceGuideUI's terms button shows
/// it and its close button hides it again.
/// </summary>
public class TermUI : UIBase
{
    Transform Txt_Content;
    Transform Btn_Close;

    void Awake()
    {
        Txt_Content = transform.Find("Txt_Content");
        Btn_Close = transform.Find("Btn_Close");
        gameObject.SetActive(false);
    }

    protected override void InitUI()
    {
        base.InitUI();
        Txt_Content.SetText(JSON.Parse(Resources.Load<TextAsset>("GuideText").text)["Terms"]);
        Btn_Close.Find("Text").SetText("关闭");
    }

    void OnBtn_CloseClick()
    {
        gameObject.SetActive(false);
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
}
