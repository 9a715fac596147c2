/*
 * Shows a vote result panel that closes after five seconds or when Btn_back is clicked. ShowUI
 * loads the panel and calls SetData, which groups the (voter, target) pairs by target and passes
 * them to UpdateUI. UpdateUI builds one row per target, holding the target's card and a card for
 * each voter, and writes each row to MessageHistory. It then adds one abstain row for living
 * players who cast no vote, leaving out baiChiUid and the seats in mShangJingNumbers. Player info
 * and seat numbers are looked up in the RoomUI passed in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;
using UnityEngine.EventSystems;
using protocol.v2;

/// <summary>
/// 投票结果
/// </summary>
public class PollResultsUI : RoomTipUI
{
    /// <summary>
    /// 单个座位
    /// </summary>
    private Transform Comp_item;

    /// <summary>
    /// 组合控件
    /// 一个座位+玩家头像+位置文本框
    /// </summary>
    private Transform Comp_role;

    /// <summary>
    /// 装载投票结果条目
    /// </summary>
    private Transform Comp_grid;

    /// <summary>
    /// 继续按钮 
    /// </summary>
    private Transform Btn_back;
    private RoomUI roomUI;

    private RoomMode mode;

    private void Awake()
    {
        GameAudioPlayer.PlayVoteResult();
        Comp_role = transform.Find("Comp_role");
        Comp_item = transform.Find("Comp_item");
        Comp_grid = transform.Find("listView/View/Comp_grid");
        Btn_back = transform.Find("Btn_back");
        mode = GameMode.currentMode as RoomMode;
    }
    protected override void InitUI()
    {
        base.InitUI();
        // The five-second lifetime starts in InitUI, and the back button can close the panel
        // sooner.
        Destroy(gameObject,5);
    }

    protected override void OnAddListener()
    {
        Btn_back.GetOrAdd<uEventListener>().PointerClicked += OnBtn_backClick;
    }

    protected override void OnRemoveListener()
    {
        Btn_back.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_backClick;
    }



    private void OnBtn_backClick(PointerEventData obj)
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// In each pair, key is the voter uid and value is the target uid. For example
    /// {(1,5),(2,5),(3,7)} becomes {5:[1,2], 7:[3]}. A voter listed twice appears twice under its
    /// target.
    /// </summary>
    public void SetData(List<protocol.v2.IntIntME> votes,RoomUI _roomUI)
    {
        roomUI = _roomUI;
        Dictionary<int,List<int>> voteDic = new Dictionary<int, List<int>>();
        foreach(var item in votes)
        {
            if(voteDic.ContainsKey(item.value))
            {
                 voteDic[item.value].Add(item.key);
            }
            else
            {
                var voters = new List<int>();
                voters.Add(item.key);
                voteDic.Add(item.value,voters);
            }
        }
        UpdateUI(voteDic);
    }

    private void UpdateUI(Dictionary<int,List<int>> voteDic)
    {   
        // Gathers each distinct voter uid, so the abstain pass below can find players who did not
        // vote.
        List<int> votedList = new List<int>();
        string message = string.Empty;
        int i = 0;
        foreach(var item in voteDic)
        {
            var comp_item = StaticFuntion.CreatePrefabSetZero(Comp_item.gameObject,Comp_grid);
            comp_item.SetActive(true);          
            var comp_target = StaticFuntion.CreatePrefabSetZero(Comp_role.gameObject,comp_item.transform.Find("item/Target"));
            SetCompRole(comp_target.transform,roomUI.remotePlayerInfoList[item.Key],roomUI.uidAndSeatNumDic[item.Key]);
            i  = 0;
            message = string.Empty;
            foreach(var id in item.Value)
            {
                if(!votedList.Contains(id))
                {
                     votedList.Add(id);
                }
                var comp_voter = StaticFuntion.CreatePrefabSetZero(Comp_role.gameObject,comp_item.FindChild("item/Voters").transform);
                SetCompRole(comp_voter.transform,roomUI.remotePlayerInfoList[id],roomUI.uidAndSeatNumDic[id]);
                // The last voter in a row gets no trailing 、. For voters in seats 3 and 4 voting
                // for seat 8, the log shows "3、4号---->8号".
                if(i == item.Value.Count - 1)
                {
                    message += roomUI.uidAndSeatNumDic[id];
                }
                else 
                {
                    message +=roomUI.uidAndSeatNumDic[id] + "、";
                }
                i+=1;
            }
            MessageHistory.AddHistory(string.Format(L10N.Localize("<color=#FF8300>{0}号</color>----><color=#FF8300>{1}号</color>")
            ,message,roomUI.uidAndSeatNumDic[item.Key]));
        }
        // This pass runs only when there are fewer distinct voters than seated players. With 9
        // seats and 6 voters, up to 3 candidates remain before the other filters apply.
        if(votedList.Count < roomUI.uidAndSeatNumDic.Count)
        {
            bool firstAbstainer = true;
            GameObject comp_item = null;
            message = string.Empty;
            foreach(var item in roomUI.uidAndSeatNumDic)
            {
                // An abstainer must have no vote and must be alive; isDeath is looked up by seat
                // number. It must also not be the mode's baiChiUid and its seat must not be in
                // mShangJingNumbers.
                if(!votedList.Contains(item.Key) && !roomUI.playerClickButtonList[item.Value].isDeath && 
                mode.baiChiUid != item.Key && !roomUI.mShangJingNumbers.Contains(item.Value))
                {
                    // The abstain row is built once, for the first qualifying player. Its target
                    // card shows the QiPiap marker instead of a head picture and a round frame.
                    if(firstAbstainer)
                    {
                        comp_item = StaticFuntion.CreatePrefabSetZero(Comp_item.gameObject,Comp_grid);
                        comp_item.SetActive(true);
                        var comp_target = StaticFuntion.CreatePrefabSetZero(Comp_role.gameObject,comp_item.transform.Find("item/Target"));
                        comp_target.transform.Find(("Comp_ImgHeadPic")).SetActive(false);
                        comp_target.transform.Find(("QiPiap")).SetActive(true);
                        comp_target.transform.Find(("Ima_round")).SetActive(false);
                        firstAbstainer = false;
                    }
                    if(comp_item != null)
                    {
                        var comp_voter = StaticFuntion.CreatePrefabSetZero(Comp_role.gameObject,comp_item.FindChild("item/Voters").transform);
                        SetCompRole(comp_voter.transform,roomUI.remotePlayerInfoList[item.Key],roomUI.uidAndSeatNumDic[item.Key]);
                        if(i == roomUI.uidAndSeatNumDic.Count -1)
                        {
                            message += roomUI.uidAndSeatNumDic[item.Key];
                        }
                        else
                        {
                            message +=roomUI.uidAndSeatNumDic[item.Key] + "、";
                        }
                        i += 1;
                    }
                }
            }

            // Strips any trailing 、, so the logged list ends with a seat number whichever branch
            // appended the last seat.
            message = message.TrimEnd('、');
            // Logged only when a player qualified, so the seat list is never empty.
            if (comp_item != null)
            {
                MessageHistory.AddHistory(string.Format(L10N.Localize("<color=#FF8300>{0}号</color>弃票"),message));
            }
        }
    }

    private void SetCompRole(Transform target,protocol.v2.RemotePlayerInfo info,int number)
    {
        // Fills one Comp_role copy with the head picture from info and the seat number as its
        // Text.
        target.transform.Find("Comp_ImgHeadPic/head").GetOrAdd<HeadPicShow_C>().ShowHeadPic(info);
        target.transform.Find(("Text")).SetText(number.ToString());
    }





    public static void ShowUI(List<protocol.v2.IntIntME> votes,RoomUI _roomUi)
    {
		GUIManager.Instance.LoadChildUI<PollResultsUI>("PollResultsUI", script => {
			script.SetData(votes, _roomUi);
		});
    }


}
