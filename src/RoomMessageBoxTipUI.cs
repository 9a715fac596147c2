/*
 * A room message box with two kinds. MsgBox shows OK and cancel, which report true or false
 * through resultAction. Prompt hides both buttons. The static isNeedActive and messageBox let any
 * code show or hide the latest box through IsNeedActive. MsgBox and Prompt set the flag true
 * before asking for the UI, and either button sets it false, which hides the box without
 * destroying it. The ShowChildUI callback fills the content and type, calls SetUI and then passes
 * the script to onFinish.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;
using System;

/// <summary>
/// 游戏室消息提示框
/// </summary>
public class RoomMessageBoxTipUI : RoomTipUI
{
    public enum TipType
    {
        MsgBox,
        Prompt,
    }

    private TipType type;

    private Transform Btn_cancel;
    private Transform Btn_ok;

    private static bool isNeedActive = true;

    /// <summary>
    /// 提示结果委托
    /// 可确认取消
    /// </summary>
    public Action<bool> resultAction;

    /// <summary>
    /// 显示内容
    /// </summary>
    private string contentStr;

    /// <summary>
    /// 可改变的text
    /// </summary>
    private Transform contentTrans;

    private bool islookOrDo;

    private static RoomMessageBoxTipUI messageBox;

    private void Awake()
    {
        messageBox = this;
        Btn_cancel = transform.Find("Btns/Btn_cancle");
        Btn_ok = transform.Find("Btns/Btn_ok");
        contentTrans = transform.Find("Image/contentTrans");
    }

    protected override void InitUI()
    {
        base.InitUI();
        // The shared flag is applied at init, so a box created while IsNeedActive is false starts
        // hidden.
        gameObject.SetActive(IsNeedActive);
    }

    private void SetUI()
    {
        contentTrans.SetText(contentStr);

        // A Prompt has no buttons, so only code, by setting IsNeedActive or by destroying the box,
        // can remove it.
        switch (type)
        {
            case TipType.MsgBox:
                Btn_cancel.SetActive(true);
                Btn_ok.SetActive(true);
                break;
            case TipType.Prompt:
                Btn_cancel.SetActive(false);
                Btn_ok.SetActive(false);
                break;
        }
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        Btn_cancel.GetOrAdd<Button>().onClick.AddListener(OnBtn_cancel);
        Btn_ok.GetOrAdd<Button>().onClick.AddListener(OnBtn_ok);
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        Btn_cancel.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_cancel);
        Btn_ok.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_ok);
    }

    public static bool IsNeedActive
    {
        get
        {
            return isNeedActive;
        }

        // The setter also toggles the box recorded in Awake at once, if one exists. When there are
        // several boxes, only the latest one is affected.
        set
        {
            isNeedActive = value;
            if(messageBox!=null)
            {
                messageBox.gameObject.SetActive(IsNeedActive);
            }
        }
    }

    private void OnBtn_ok()
    {
        // The box is hidden before resultAction runs, so the callback sees IsNeedActive false and
        // can open a new box, which sets the flag true again.
        IsNeedActive = false;
        if (resultAction != null)
        {
            resultAction(true);
        }
    }

    private void OnBtn_cancel()
    {
        IsNeedActive = false;
        if (resultAction != null)
        {
            resultAction(false);
        }
    }

    /// <summary>
    /// onFinish runs after SetUI, so it receives a box whose text and buttons are already set.
    /// </summary>
    public static void MsgBox(string content, bool islookOrDo, Action<bool> resultAction, Action<RoomMessageBoxTipUI> onFinish = null)
    {
        IsNeedActive = true;
        GUIManager.Instance.ShowChildUI<RoomMessageBoxTipUI>("RoomMessageBoxTipUI", script =>
        {
            script.contentStr = content;
            script.resultAction = resultAction;
            script.type = TipType.MsgBox;
            script.islookOrDo = islookOrDo;
            script.SetUI();

            if (onFinish != null)
            {
                onFinish(script);
            }
        });
    }
    /// <summary>
    /// Sets no resultAction, because a Prompt has no buttons to answer with.
    /// </summary>
    public static void Prompt(string content,  Action<RoomMessageBoxTipUI> onFinish = null)
    {
        IsNeedActive = true;
        GUIManager.Instance.ShowChildUI<RoomMessageBoxTipUI>("RoomMessageBoxTipUI", script =>
        {
            script.contentStr = content;
            script.type = TipType.Prompt;
            script.SetUI();

            if (onFinish != null)
            {
                onFinish(script);
            }
        });
    }


}
