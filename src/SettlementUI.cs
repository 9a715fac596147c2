/*
 * Shows the end-of-game result panel. ShowUI loads it as a child UI and hands the room and the
 * end-game notice to SetData, which lights the winning camp's banner, plays that camp's sound and
 * fills both camp lists with one row per player. Each row has add-friend and report buttons. Their
 * handlers find the row's uid by matching its name label against mPlayerInfos, which SetData
 * fills. The back button switches the room to its out-of-game view and destroys the panel, and the
 * share button captures the screen and passes the image to a share call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;
using protocol.v2;
using UnityEngine.EventSystems;
using System;

public class SettlementUI : RoomTipUI
{

    Transform goodPersonWin;
    Transform werewolfWin;
    Transform Btn_back;
    Transform Btn_share;


    RoomUI roomUI;
    /// <summary>
    /// Filled only by SetData, with one entry per player whose remote info is known, and read only
    /// by UID, which returns the uid of the first entry whose name equals a row's label.
    /// </summary>
    List<RemotePlayerInfo> mPlayerInfos = new List<RemotePlayerInfo>();

    void Awake()
    {
        goodPersonWin = transform.Find("goodPersonCamp/WinAndLose/Img_Win");
        werewolfWin = transform.Find("werewolfCamp/WinAndLose/Img_Win");

        Btn_back = transform.Find("Btn_back");
        Btn_share = transform.Find("Comp_Btns/Btn_Share");

    }
    /// <summary>
    /// After the base mode setup, the share button is hidden while DataPool reports isIosCheck and
    /// shown otherwise.
    /// </summary>
    protected override void SetUIMode()
    {
        base.SetUIMode();

        if (DataPool.Instance.isIosCheck)
        {
            Btn_share.SetActive(false);
        }
        else
        {
            Btn_share.SetActive(true);
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
    }

    protected override void OnAddListener()
    {
        // Only the panel's own buttons are wired here; each player row's add-friend and report
        // buttons are wired in SetData as the row is built.
        Btn_back.GetOrAdd<uEventListener>().PointerClicked += OnBtn_back;
        Btn_share.GetOrAdd<uEventListener>().PointerClicked += OnBtn_Share;
    }

    void OnBtn_Share(PointerEventData obj)
    {
        // The capture is asynchronous, so sharing starts in the callback, which passes the
        // captured path and data on with a localized title and text.
        ScreenCapturing.StartGetCapture ((path, data) => {
            ShareManager.ShareImageSelfChoes (SharePlatformType.Wechat, L10N.Localize ("我的战绩"), L10N.Localize ("来一玩王者狼人杀"), path, data);
        });
    }

    protected override void OnRemoveListener()
    {
        Btn_back.GetOrAdd<uEventListener>().PointerClicked -= OnBtn_back;
    }

    private void SetData(RoomUI roomUI, EndGameNotify endGameNotify)
    {
        this.roomUI = roomUI;

        Transform Comp_playerItem = transform.Find("Comp_playerItem");

        Transform werewolfCamp = transform.Find("werewolfCamp");
        Transform goodPersonCamp = transform.Find("goodPersonCamp");
        Transform werewolfList = werewolfCamp.Find("Comp_playerList");
        Transform goodPersonList = goodPersonCamp.Find("Comp_playerList");

        // A win value of 0 lights the good-person banner and plays its sound; any other value
        // counts as a werewolf win.
        if (endGameNotify.win == 0)
        {
            goodPersonWin.SetActive(true);
            GameAudioPlayer.PlayGoodPersonWinSound();
        }
        else
        {
            werewolfWin.SetActive(true);
            GameAudioPlayer.PlayWolfWinSound();
        }
        for (int i = 0; i < endGameNotify.players.Count; i++)
        {
            GamePlayer gamePlayer = endGameNotify.players[i];
            GameObject player = null;
            // Winners go to the winning camp's list and everyone else goes to the other list. With
            // win 1, a uid in winPlayers lands in werewolfList and one not in it lands in
            // goodPersonList.
            if (endGameNotify.winPlayers.Contains(gamePlayer.uid))
            {
                if (endGameNotify.win == 0)
                {
                    player = StaticFuntion.CreatePrefab(Comp_playerItem.gameObject, goodPersonList);
                }
                else
                {
                    player = StaticFuntion.CreatePrefab(Comp_playerItem.gameObject, werewolfList);
                }
            }
            else
            {
                if (endGameNotify.win == 0)
                {
                    player = StaticFuntion.CreatePrefab(Comp_playerItem.gameObject, werewolfList);
                }
                else
                {
                    player = StaticFuntion.CreatePrefab(Comp_playerItem.gameObject, goodPersonList);
                }
            }

            // The job icon's sprite name is the job's sprite name with the prefix xiao.
            roomUI.atlasCollection.ChangeSprite(player.transform.Find("Img_job").GetOrAdd<Image>(), "xiao" + GameData.Instance.GetJobSprite((Job)gamePlayer.job));
            // Without a seat entry for the uid, the row keeps the template's Lbl_num text.
            if(roomUI.uidAndSeatNumDic.ContainsKey(gamePlayer.uid))
                (player.transform.Find("Lbl_num")).SetText(string.Format("{0}", roomUI.uidAndSeatNumDic[gamePlayer.uid]));

            // Only players with known remote info get a name and avatar. Only they are added to
            // mPlayerInfos, which is the list UID searches.
            if (roomUI.remotePlayerInfoList.ContainsKey(gamePlayer.uid))
            {
                RemotePlayerInfo playerInfo = roomUI.remotePlayerInfoList[gamePlayer.uid];
                mPlayerInfos.Add(playerInfo);
                (player.transform.Find("Lbl_Name")).SetText(playerInfo.name);
                (player.transform.Find("Comp_ImgHeadPic/head")).GetOrAdd<HeadPicShow_C>().ShowHeadPic(playerInfo, null);
            }

            // A Live player has the dead-reason badge hidden; any other reason shows the badge
            // with that reason's sprite.
            if (gamePlayer.deadReason == (int)DeadReason.Live)
            {
                player.transform.Find("Img_deadReason").SetActive(false);
            }
            else
            {
                player.transform.Find("Img_deadReason").SetActive(true);
                roomUI.atlasCollection.ChangeSprite(player.transform.Find("Img_deadReason/Img_deadReason").GetOrAdd<Image>(), GameData.Instance.GetDeadReasonSprite((DeadReason)gamePlayer.deadReason));
            }
            player.SetActive(true);

            // pointerPress is the button itself, so the handlers reach the row through its parent
            // to read Lbl_Name.
            player.transform.Find("But_addFriend").GetOrAdd<uEventListener>().PointerClicked += OnAddFriendBtn;
            player.transform.Find("But_Inform").GetOrAdd<uEventListener>().PointerClicked += OnInformBtn;

        }
    }
    void OnAddFriendBtn(PointerEventData obj)
    {
        // A -1 from UID differs from LocalUID, so it passes the self check and reaches the
        // add-friend request.
        int uid = UID(obj.pointerPress);
        if (uid == DataPool.Instance.LocalUID)
        {
            MessageBox.Prompt(L10N.Localize("无法将自己添加为好友"), 3);
            return;
        }
        GameBackend.RequestAddFriend(UID(obj.pointerPress));
    }
    void OnInformBtn(PointerEventData obj)
    {
        // The name shown in the report dialog is the same label text that UID matches on.
        string name = obj.pointerPress.transform.parent.Find("Lbl_Name").GetComponent<Text>().text;
        int uid = UID(obj.pointerPress);

        if (uid == DataPool.Instance.LocalUID)
        {
            MessageBox.Prompt(L10N.Localize("无法举报自己"), 3);
            return;
        }
        InformFriendUI.ShowUI(UID(obj.pointerPress), name);
    }

    /// <summary>
    /// Maps a clicked button to a uid through its row's Lbl_Name text. The first mPlayerInfos entry with
    /// that name wins, and -1 is returned when none match.
    /// </summary>
    int UID(GameObject _obj)
    {
        string name = _obj.transform.parent.Find("Lbl_Name").GetComponent<Text>().text;

        for (int i = 0; i < mPlayerInfos.Count; i++)
        {
            if (mPlayerInfos[i].name == name)
            {
                return mPlayerInfos[i].uid;
            }
        }
        return -1;
    }

    void OnBtn_back(PointerEventData obj)
    {
        // The room switches to its out-of-game view before the panel destroys itself.
        roomUI.ShowOutGameUI();
        Destroy(gameObject);
    }
    public static void ShowUI(RoomUI roomUI, EndGameNotify obj)
    {
        // The load callback is where the panel receives its room and notice, and it runs SetData
        // once per load.
        GUIManager.Instance.LoadChildUI<SettlementUI>("SettlementUI", delegate (SettlementUI script)
        {
            script.SetData(roomUI, obj);
        });
    }

}
