/*
 * Shows a ranking list. Awake takes the cached level ranking from DataPool if it has one. InitUI
 * fills the ListView from rankItems, and SetPrefab fills each row. GameBackend's top-answer event
 * replaces the list and refills the view. The first showBigCount rows use the big name label and a
 * medal sprite picked by index from the atlas; later rows show their rank number. Rows whose
 * portrait is neither "0" nor "male" start the LoadPic coroutine.
 */
using protocol.v2;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;

public class RankUI : UIBase
{
    private ListView listView;
    private Transform Comp_Item;
    private Transform Btn_Close;
    private AtlasCollection atlas;
    private Image image;
    private RawImage uiImage;
    private List<RankItem> rankItems = new List<RankItem>();
    /// <summary>
    /// Awake loads cached data only for RankeType.Level.
    /// </summary>
    public RankeType type = RankeType.Level;
    /// <summary>
    /// Rows with index below this count get the big style, so the atlas collection needs at least
    /// this many sprites.
    /// </summary>
    public int showBigCount = 3;

    private void Awake()
    {
        image = transform.Find("Comp_backgroundUi/Img_Background").GetOrAdd<Image>();

        switch (type)
        {
            case RankeType.Level:
                {
                    if (DataPool.Instance.rankItems.ContainsKey(type))
                    {
                        // Assigning the list shares the same List object held in DataPool's
                        // dictionary.
                        rankItems = DataPool.Instance.rankItems[type];
                    }
                }
                break;
        }

        Comp_Item = transform.Find("Img_Bg/Comp_Itemw");
        listView = transform.Find("Img_Bg/Comp_Scroll/ListView").GetOrAdd<ListView>();
        Btn_Close = transform.Find("Img_Bg/Btn_Close");
        atlas = transform.GetOrAdd<AtlasCollection>();
    }

    protected override void InitUI()
    {
        base.InitUI();
        SetList();
    }

    private void SetList()
    {
            // SetPrefab is called with each row object and its index into rankItems.
            listView.InitListView(rankItems, null, 0, SetPrefab);
    }

    /// <summary>
    /// A download counts as successful only with no error and a non-null texture; the WWW is
    /// disposed after either outcome.
    /// </summary>
    private IEnumerator LoadPic(string url, Action<bool> onFinish)
    {
        var www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.texture != null)       
        { 
            onFinish?.Invoke(true);        
            Debug.Log(www.texture.ToString());


        }
        else
        {
            onFinish?.Invoke(false);
        }
        www.Dispose();
    }

    public static string GetURLHeadPicPath(string name)
    {
        // The name is appended directly with no separator, so the base URL must carry any trailing
        // slash.
        return GameConfig.photoDownloadBaseUrl + name;
    }

    private void OnFinish(bool success)
    {
    }
    private void SetPrefab(GameObject go, int index)
    {
        var item = rankItems[index];

        Debug.Log(rankItems[index].portrait);

        // Portraits "0" and "male" start no download.
        if ( rankItems[index].portrait !="0"&&  rankItems[index].portrait != "male")
        {


            string url;

            url = GetURLHeadPicPath(rankItems[index].portrait);
            StartCoroutine(LoadPic(url, OnFinish));


        }



        var Img_Rank = go.transform.Find("Img_Rank").GetOrAdd<Image>();
        // index is 0-based, so with the default of 3, index 2 is still big and index 3 shows the
        // label "4".
        if (index < showBigCount)
        {
            go.transform.Find("Comp_name/Ima_Name/Lbl_BigName").SetActive(true);
            go.transform.Find("Comp_name/Ima_Name/Lbl_BigName").SetText(item.name);


            go.transform.Find("Comp_name/Lbl_Name").SetActive(false);


            Img_Rank.enabled = true;
            // The medal sprite for a row is the atlas entry at the same index, so medal order
            // follows atlas order.
            go.transform.Find("Img_Rank").GetOrAdd<Image>().sprite = atlas.collection[index];
            Img_Rank.transform.Find("Lbl_Rank").SetActive(false);
        }
        else
        {
            go.transform.Find("Comp_name/Ima_Name/Lbl_BigName").SetActive(false);
            go.transform.Find("Comp_name/Lbl_Name").SetText(item.name);
            go.transform.Find("Comp_name/Lbl_Name").SetActive(true);




            Img_Rank.enabled = false;
            Img_Rank.transform.Find("Lbl_Rank").SetActive(true);
            Img_Rank.transform.Find("Lbl_Rank").SetText((index + 1).ToString());
        }


       



        go.transform.Find("Lbl_Lvl").SetText(string.Format(L10N.Localize("Lv.{0}"), item.level));
        // Wins divided by at least 1 game, times 100, truncated: 7 wins in 9 games gives 77, and 0
        // games gives 0.
        int winRate = (int)((float)item.totalWinTimes / Mathf.Max(1, item.totalTimes) * 100);
        // Losses are derived as total games minus wins.
        go.transform.Find("Lbl_Win").SetText(string.Format(L10N.Localize("胜{0}负{1}胜率{2}%"), item.totalWinTimes, (item.totalTimes - item.totalWinTimes),winRate));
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
        // Any top-answer list replaces the current rows, whatever type this panel was opened with.
        rankItems = items;
        SetList();
    }

    public static void ShowUI(RankeType type = RankeType.Level)
    {
        GUIManager.Instance.PushUI<RankUI>("RankUI", script =>
        {
            // type is set in the push callback, and Awake reads it for the cached list.
            script.type = type;
        });
    }
}
