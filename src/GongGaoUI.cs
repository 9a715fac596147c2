/*
 * Shows the announcement held in DataPool.Instance.Notice, with a title and an indented body, plus
 * a toggle whose state is saved in PlayerPrefs under today's date. Awake finds the widgets,
 * restores the toggle, calls InitUI and fills in the text in one pass. Closing the panel destroys
 * it and then calls GameBackend.RequestQianDaoXinXi.
 */
using UnityEngine;
using CALVADOR;
using UnityEngine.UI;
using UnityEngine.Events;
using protocol.v2;
using System.Text;

public class GongGaoUI : UIBase
{
    Transform Text_gonggao;
    Transform Ima_Close;
    Transform ScrollbarVertical;
    Transform Tog_Hit;
    Transform Text_Title;
    /// <summary>
    /// Read from DataPool in Awake, so the panel shows whatever notice is stored when it opens.
    /// </summary>
    public AnnouncementAnswer mAnswer;
    /// <summary>
    /// 字符串拼接
    /// </summary>
    StringBuilder stringBuilder = new StringBuilder();
    void Awake()
    {
        Text_gonggao = transform.Find("Scroll View/Viewport/Content/Text_gonggao");
        Ima_Close = transform.Find("Ima_Close");
        ScrollbarVertical = transform.Find("Ima_beijing/Scroll View/Scrollbar Vertical");
        Tog_Hit = transform.Find("Tog_Hit");
        Text_Title = transform.Find("Scroll View/Text_Title");
        mAnswer = DataPool.Instance.Notice;
        ToggleHitIsOn();
        InitUI();
        UpdateUI();
    }

    void ToggleHitIsOn()
    {
        // The key is the local short date string, so a saved choice applies only to that day; on a
        // new day the key has no value and the toggle starts off.
        string key = System.DateTime.Now.ToShortDateString();
        // GetInt returns 0 for a missing key, and 0 shows the toggle off.
        int hit = PlayerPrefs.GetInt(key);
        Debug.Log(hit);
        if (hit == 0)
        {
            Tog_Hit.GetOrAdd<Toggle>().isOn = false;
        }
        else
        {
            Tog_Hit.GetOrAdd<Toggle>().isOn = true;
        }
    }
    /// <summary>
    /// 界面刷新
    /// </summary>
    void UpdateUI()
    {
        // Adds a full-width colon after the title.
        Text_Title.SetText(mAnswer.title + "：");
        string[] content = mAnswer.content.Split('\n');
        foreach (var str in content)
        {
            // Puts two full-width spaces in front of each line of the notice as a paragraph
            // indent; AppendLine ends each one with a newline.
            stringBuilder.AppendLine("　　" + str);
        }
        Text_gonggao.SetText(stringBuilder.ToString());
    }

    protected override void OnAddListener()
    {
        Ima_Close.GetOrAdd<uEventListener>().PointerClicked += OnClosePointer;
        Tog_Hit.GetOrAdd<Toggle>().onValueChanged.AddListener(OnToggleHit);
    }

    void OnClosePointer(UnityEngine.EventSystems.PointerEventData obj)
    {
        Destroy(this.gameObject);
        // The request is sent after Destroy is called, so closing the announcement always triggers
        // it.
        GameBackend.RequestQianDaoXinXi();
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        Ima_Close.GetOrAdd<uEventListener>().PointerClicked -= OnClosePointer;
        Tog_Hit.GetOrAdd<Toggle>().onValueChanged.RemoveListener(OnToggleHit);
    }

    void OnToggleHit(bool isOn)
    {
        // Uses the same date key that ToggleHitIsOn reads, storing 1 for on and 0 for off.
        string key = System.DateTime.Now.ToShortDateString();
        Debug.LogError(key);
        if (isOn)
        {
            PlayerPrefs.SetInt(key, 1);            
            Debug.Log(PlayerPrefs.GetInt(key));
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
            Debug.Log(PlayerPrefs.GetInt(key));
        }
    }

    public static void  ShowUI()
    {
        GUIManager.Instance.ShowChildUI<GongGaoUI>("GongGaoUI", null);
    }
}
