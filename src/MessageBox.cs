using UnityEngine;
using UnityEngine.UI;
using CALVADOR;

/// <summary>
/// Dialogs and toasts in the UI's top layer. A dialog shows its text with "确定", and with "取消"
/// when a handler waits for the choice; either button closes it and passes the choice on. A
/// Prompt shows its text for the given seconds.
/// </summary>
public class MessageBox : UIBase
{
    MsgSelectHandler handler;

    public override UIType GetUIType { get { return UIType.TOP; } }

    public static void Prompt(string msg, float seconds = 2f)
    {
        GUIManager.Instance.LoadUI<MessageBox>("Prompt", script =>
        {
            script.transform.Find("Lbl_msg").SetText(msg);
            Destroy(script.gameObject, seconds);
        });
    }

    public static void MsgBox(string msg, bool flag, MsgSelectHandler handler, float f = 0f)
    {
        Open("MessageBox", msg, handler, true);
    }

    public static void AutoMsgBox(string msg, bool flag, bool flag2, MsgSelectHandler handler, int n)
    {
        Open("MessageBox", msg, handler, true);
    }

    public static void MsgBox4(string msg, bool flag)
    {
        Open("MessageBox", msg, null, false);
    }

    public static void Alert(string msg)
    {
        Open("MessageBox", msg, null, false);
    }

    internal static void Open(string prefab, string msg, MsgSelectHandler handler, bool withCancel)
    {
        GUIManager.Instance.LoadUI<MessageBox>(prefab, script =>
        {
            script.handler = handler;
            script.transform.Find("Lbl_msg").SetText(msg);
            script.transform.Find("Btn_OK/Text").SetText("确定");
            script.transform.Find("Btn_Cancel/Text").SetText("取消");
            script.transform.Find("Btn_Cancel").SetActive(withCancel);
            script.transform.Find("Btn_OK").GetOrAdd<Button>().onClick.AddListener(() => script.Close(true));
            script.transform.Find("Btn_Cancel").GetOrAdd<Button>().onClick.AddListener(() => script.Close(false));
        });
    }

    void Close(bool isOk)
    {
        Destroy(gameObject);
        if (handler != null)
        {
            handler(isOk);
        }
    }
}
