/*
 * Shows the ranking list with tiered rows. The data flow matches RankUI: Awake takes the cached
 * level ranking from DataPool, and InitUI and each top-answer event rebuild the ListView through
 * SetPrefab. For each row, SetPrefab looks up the level icon, star count and title in UtilRankUI.
 * The head picture goes through HeadPicShow_C. The row also gets name, level, win, loss and
 * win-rate texts.
 */
using protocol.v2;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CALVADOR;

public class RankUINew : UIBase
{
    private ListView listView;
    private Transform Btn_Close;
    private AtlasCollection atlas;
    private RawImageAtlas atlasRawImage;
    private List<RankItem> rankItems = new List<RankItem>();
    private Toggle _dailyRank;
    private Toggle _allRank;

    public RankeType type = RankeType.Level;


    private void Awake()
    {
        switch (type)
        {
            case RankeType.Level:
                {
                    if (DataPool.Instance.rankItems.ContainsKey(type))
                    {
                        rankItems = DataPool.Instance.rankItems[type];
                    }
                }
                break;
        }
        listView = transform.Find("Comp_Scroll/ListView").GetOrAdd<ListView>();
        Btn_Close = transform.Find("CloseBtn");
        atlas = transform.GetOrAdd<AtlasCollection>();
        // GetComponent returns null when no RawImageAtlas is attached, unlike the GetOrAdd calls.
        atlasRawImage = GetComponent<RawImageAtlas>();

    }

    protected override void InitUI()
    {
        base.InitUI();
        SetList();
    }

   

    /// <summary>
    /// On success the downloaded texture is put straight onto the given RawImage; the using block
    /// disposes the WWW once the coroutine ends.
    /// </summary>
    private IEnumerator LoadPic(string url,RawImage image,Action<bool> onFinish)
    {
        using (var www = new WWW(url))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error) && www.texture != null)
            {
                
                image.texture = www.texture;
                // The success path calls onFinish without a null check, so callers must pass a
                // callback.
                onFinish(true);
            }
            else
            {
                onFinish?.Invoke(false);
            }
        }
      
    }

    private void OnFinish(bool success)
    {
        if (success)
        {
            Debug.Log("下载成功");
        }
        else
        {
            Debug.Log("网络错误");
        }
    }
    public string GetURLHeadPicPath(string name)
    {
        return GameConfig.photoDownloadBaseUrl + name;
    }
    private void SetPrefab(GameObject go, int index)
    {
        var item = rankItems[index];

        var tsItem = go.transform;

        //设置狼王级别头像
        Image wolf = go.transform.Find("wolfHead").GetOrAdd<Image>();
        // The icon follows the five-level band: level 7 gives "baiyinLang".
        var levelIcon=  UtilRankUI.GetIconNameByLev(item.level);

        atlas.ChangeSprite(wolf, levelIcon);

        //设置星星数量
        var starNum = UtilRankUI.GetStarNumByLev(item.level);
        // The first five children of wolfHead must be star images. Level 7 gives 2 stars, so
        // children 0 and 1 are shown and 2 to 4 are hidden.
        for (int i = 0; i < 5; i++)
        {
            var star = wolf.transform.GetChild(i).GetOrAdd<Image>();
            if (i<=starNum-1)
            {
                star.gameObject.SetActive(true);
            }
            else
            {
                star.gameObject.SetActive(false);
            }

        }


        //设置级别称号
        Text levName= go.transform.Find("honorLev").GetOrAdd<Text>();
        // Levels outside 1–25 get an empty title.
        levName.text =  UtilRankUI.GetChengHaoByLev(item.level);

      
        //设置人物自定义头像
        Debug.Log(item.portrait== "0");

        var headIcon = UtilRankUI.GetIconByHeadName(item.portrait);
        // The head component gets the uid and raw portrait string; null and string.Empty fill its
        // last two arguments.
        go.transform.Find("head").GetOrAdd<HeadPicShow_C>().ShowHeadPic(item.uid, item.portrait, null, string.Empty);

        Text name = tsItem.Find("NameBg/Text").GetOrAdd<Text>();
        name.text = item.name;


        Text lev = tsItem.Find("lev").GetOrAdd<Text>();
        lev.text = "等级Lv." + item.level;

        Text win = tsItem.Find("win").GetOrAdd<Text>();
        win.text = "胜" + item.totalWinTimes;

        Text lose = tsItem.Find("lose").GetOrAdd<Text>();
        lose.text = "负" + (item.totalTimes - item.totalWinTimes);

        Text winRate = tsItem.Find("winRate").GetOrAdd<Text>();
        // Wins divided by at least 1 game, truncated to a whole percent: 3 of 4 gives 75.
        int winRateNum = (int)((float)item.totalWinTimes / Mathf.Max(1, item.totalTimes) * 100);
        winRate.text ="胜率"+winRateNum+"%";
      
    }



    protected override void OnAddListener()
    {
        base.OnAddListener();
        GameBackend.getTopAnswerAction += OnGetTopAnswer;
        Btn_Close.GetOrAdd<Button>().onClick.AddListener(OnClose);




    }


    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        GameBackend.getTopAnswerAction -= OnGetTopAnswer;
        Btn_Close.GetOrAdd<Button>().onClick.RemoveListener(OnClose);
    }

    private void OnClose()
    {
        GUIManager.Instance.PopUI();
    }

    private void OnGetTopAnswer(List<RankItem> items)
    {
        rankItems = items;
        SetList();
    }

    private void SetList()
    {
        // SetPrefab runs once per row index, each time reading rankItems.
        listView.InitListView(rankItems, null, 0, SetPrefab);
    }

    public static void ShowUI(RankeType type = RankeType.Level)
    {
        GUIManager.Instance.PushUI<RankUINew>("RankUINew", script =>
        {
            script.type = type;
        });
    }
}
