/*
 * Scrolls queued announcement texts across the screen, one after another. ShowUI stores the
 * notify, adds its text to a static queue and asks the GUI manager to show this panel. OnEnable
 * then places the panel for the screen it sits under and starts the first queued text just past
 * the right edge. Update slides the text left each frame. Once the text has left the screen,
 * TextSlide drops it and starts the next, destroying the panel when the queue is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;
using System.Collections.Generic;
using protocol.v2;

/// <summary>
/// 跑马灯
/// </summary>
public class PaoMaDengUI : UIBase
{
    // 组件
    Transform Text_content;

    public static PaoMaDengUI Instance;

    // 跑码灯内容
    private static HorseRaceLampNotify mContent;
    /// <summary>
    /// Static queue shared by every instance. Index 0 is the text now scrolling; ShowUI appends to
    /// the end and TextSlide removes the head.
    /// </summary>
    static List<string> mHorseRaceLamp = new List<string>();

    Vector3 mStartPosition; 

    // 创建的父类
    Transform Parent;

    // 参数
    Transform Ima_beijing2;
    Transform Ima_Horn;
    Color mColor;
    float ScreenWidth;
    float TextWidth;
    float length;

    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        Instance = this;

        Text_content = transform.Find("Text_content");
        Ima_beijing2 = transform.Find("Ima_beijing2");
        Ima_Horn = Text_content.Find("Ima_Horn");

        // Captured before TextContent moves the text, so TextSlide can put it back here before the
        // next message is placed.
        mStartPosition = Text_content.localPosition;

        GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width * 2, 50);

    }

    /// <summary>
    /// 初始化UI
    /// </summary>
    private void OnEnable()
    {
        Parent = transform.parent;

        mColor.r = 255 / 255f;
        mColor.b = 232 / 255f;
        mColor.g = 77 / 255f;
        mColor.a = 255 / 255f;

        // Needs ShowUI to have queued at least one text first; on an empty list this index throws.
        TextContent(mHorseRaceLamp[0]);

    }
    private void OnPrent()
    {
        switch (mContent.showType[0])
        {
            case HorseRaceLampShowType.INROOM:
                if (GameMode.gameState == GameState.InTheRoom)
                {
                    Remove();
                }
                break;

            case HorseRaceLampShowType.INHALL:
                if (GameMode.gameState == GameState.InTheHall)
                {
                    Remove();
                }
                break;
        }

    }

    /// <summary>
    /// 移除
    /// </summary>
    private void Remove()
    {
        foreach (string _content in mHorseRaceLamp)
        {
            if (_content == mContent.content)
            {
                mHorseRaceLamp.Remove(_content);
                Destroy(gameObject);
                break;
            }
        }
    }
    private void TextContent(string _content)
    {
        length = _content.Length;

        // The background and height depend on the parent screen's name. Any other parent name
        // keeps the current position and background.
        if (Parent.name == "RoomUI")
        {
            GetComponent<Image>().sprite = Ima_beijing2.GetComponent<Image>().sprite;
            Ima_beijing2.SetActive(true);
            transform.localPosition = new Vector3(0, 600, 0);
            Text_content.SetTextColor(mColor);
        }

        else if (Parent.name == "TeamUI")
        {
            transform.localPosition = new Vector3(0, 320, 0);
        }

        else if (Parent.name == "RankUI")
        {
            transform.localPosition = new Vector3(0, 540, 0);
        }

        Text_content.SetText(_content);
        TextWidth = Text_content.GetComponent<Text>().preferredWidth;
        ScreenWidth = Screen.width;

        // The text's left edge starts on the right screen edge. For example, a screen 1080 wide
        // and a text 400 wide give x = 540 + 200 = 740.
        Text_content.localPosition = new Vector2(ScreenWidth / 2f + TextWidth / 2f, 0);    //物体的初始位置
    }
    void Update()
    {
        // True once the text's right edge has passed the left screen edge. With the numbers above,
        // that is x <= -740.
        if (Text_content.localPosition.x - (-ScreenWidth / 2f - TextWidth / 2f) <= 0)
        {
            TextSlide();
        }

        // The target lies 5 units beyond the end threshold, so the text is sure to cross it. The
        // step is length / 15 per frame: a 30-character text moves 2 units a frame, and longer
        // texts move faster.
        Text_content.localPosition = Vector2.MoveTowards(Text_content.localPosition, new Vector2(-ScreenWidth / 2f - TextWidth / 2f - 5, 0), length / 15f);
    }
    void TextSlide()
    {
        mHorseRaceLamp.RemoveAt(0);
        if (mHorseRaceLamp.Count == 0)
        {
            Destroy(gameObject);
        }
        else
        {
            Text_content.localPosition = mStartPosition;

            TextContent(mHorseRaceLamp[0]);

        }
    }
    public static void ShowUI(HorseRaceLampNotify _answer)
    {

        mContent = _answer;
        mHorseRaceLamp.Add(_answer.content);
        CALVADOR.GUIManager.Instance.ShowChildUI<PaoMaDengUI>("PaoMaDengUI", null);
    }
}
