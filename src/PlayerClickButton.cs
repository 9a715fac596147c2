/*
 * Drives one seat in the game room. It shows the occupant's head picture, name, sex frame, ready
 * and online state, job and guessed job, death, police marks, chat bubble and speaking countdown.
 * A click on the seat either opens an identity notes menu or is passed to RoomUI as a target
 * choice. CreateBox must run first, because many methods read roomUI, which only CreateBox sets.
 * Seats share the static PlayerClickButtonEvent, so raising it clears every enabled seat's
 * highlight before the clicked seat marks itself. uid is -1 while the seat is empty;
 * SetRemotePlayerInfo fills it and CleanPlayerInfo resets it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using protocol.v2;
using System.Collections;
using System.Collections.Generic;
public class PlayerClickButton : MonoBehaviour
{
    /// <summary>
    /// A value of -1 marks an empty seat; IsHavePlayer and CleanPlayerInfo test for it.
    /// </summary>
    public int uid=-1;

    public int seatNum;

    private Transform Comp_ImgHeadPic;//headpic
    private Transform Lbl_num;//number
    private Transform Lbl_name;//name
    private Transform Comp_IsSelf;//is that me
    private Transform Lbl_vip;//vip
    private Transform Comp_ready;//ready
    private Transform Img_selected;//seleted
    private Transform Img_death;//death
    private Transform Comp_policeBadge;//badge
    private Transform Comp_shangJing;//shangjing
    private Transform Img_trumpet;//trumpet
    private Transform Lbl_chatContent;//chat content
    private Transform Comp_wolfKillNumber;//wolf number
    private Transform Comp_PolicPos;
    private Transform Comp_Offline;//offline icon
    private Image Img_job;//job
    private Image Img_guessJob;//猜测玩家的身份
    private bool mIsOnline = false;//online state
    private bool mIsRoomMaster = false;//is mster
    private Transform img_sex_Man;//显示男性的
    private Transform img_sex_Woman;//显示女性的
    private Image Ima_RoomHouse;
    private Transform Comp_exitPolice;
    private bool isPolicSelect = false;
    private Transform Ima_Speak;//发言倒计时
    /// <summary>
    /// Static, so one delegate is shared by all seats; each seat adds OnOtherButtonClick in
    /// OnEnable and removes it in OnDisable.
    /// </summary>
    public static Action PlayerClickButtonEvent;//成员被点击的时候
    private RoomUI roomUI;

    private Transform Ima_hei;
    private Transform Text_Job;
    private Transform Ima_blue;
    private Transform Ima_yellow;
    private Transform Ima_pink;
    /// <summary>
    /// Last value passed to SetReadyState; 0 means not ready, and CleanPlayerInfo resets it to 0.
    /// </summary>
    public int mReady;

    /// <summary>
    /// The running chat bubble timer is kept so that a newer message can stop it and start a fresh
    /// three-second timer.
    /// </summary>
    IEnumerator bubbleLifeCycle;
    RemotePlayerInfo info;
    /// <summary>
    /// Read once in Awake; OnItemClick compares its baiChiUid with the local player.
    /// </summary>
    RoomMode mode;

    /// <summary>
    /// Only finds child nodes and hooks the click here; roomUI is still null until CreateBox runs.
    /// </summary>
    void Awake()
    {
        Comp_ImgHeadPic = transform.Find("Comp_ImgHeadPic");
        Comp_Offline = transform.Find("Comp_Offline");
        Lbl_num = transform.Find("Comp_Num");
        Comp_PolicPos = transform.Find("Comp_PolicPos");
        Lbl_name = transform.Find("Comp_name/Lbl_name");
        Lbl_vip = transform.Find("Comp_vip/Lbl_vip");
        Comp_ready = transform.Find("Comp_reday");
        Img_selected = transform.Find("Img_selected");
        Ima_hei = transform.Find("Comp_ImgHeadPic/Ima_hei");
        Comp_IsSelf = transform.Find("Comp_IsSelf");
        Img_death = transform.Find("Img_death");
        Img_death.SetActive(false);
        Comp_policeBadge = transform.Find("Comp_policeBadge");
        Comp_policeBadge.SetActive(false);
        Comp_shangJing = transform.Find("Comp_shangJing");
        Comp_wolfKillNumber = transform.Find("Comp_wolfKillNumber");
        Img_trumpet = transform.Find("Img_trumpet");
        Lbl_chatContent = transform.Find("Comp_chatContent/Lbl_chatContent");
        Comp_exitPolice = transform.Find("Comp_exitPolice");
        Img_job = transform.Find("Comp_job/Img_job").GetOrAdd<Image>();
        Img_guessJob = transform.Find("Comp_guessJob/Img_guessJob").GetOrAdd<Image>();
        // This PointerClicked handler is the only route into OnItemClick.
        transform.GetOrAdd<uEventListener>().PointerClicked += OnItemClick;
        Ima_RoomHouse = transform.Find("Ima_RoomHouse").GetOrAdd<Image>();
        Ima_blue = transform.Find("Sex_manAndwoman/Ima_blue");
        Ima_pink = transform.Find("Sex_manAndwoman/Ima_pink");
        Ima_yellow = transform.Find("Sex_manAndwoman/Ima_yellow");
        img_sex_Man = transform.Find("Ima_man");
        img_sex_Woman = transform.Find("Ima_woman");
        Text_Job = transform.Find("Text");

        mode = GameMode.currentMode as RoomMode;
        isPolicSelect = false;
        mIsRoomMaster = false;
        mIsOnline = false;
        Ima_Speak = transform.Find("Ima_Speak");
    }
    /// <summary>
    /// Runs on every enabled seat when PlayerClickButtonEvent fires, including the seat that raised
    /// it, which selects itself again right afterwards.
    /// </summary>
    void OnOtherButtonClick()
    {
        SetImageSelected(false);
    }
    public void SetJobText(string _job)
    {
        Text_Job.SetText(_job);
    }
    /// <summary>
    /// Does nothing when the highlight is already in the requested state; otherwise it shows or
    /// hides the normal marker and hides the wolf marker in both cases.
    /// </summary>
    public void SetImageSelected(bool selected)
    {
        if (Img_selected.gameObject.activeSelf != selected)
        {
            Img_selected.SetActive(selected);
            Img_selected.Find("Wolf").SetActive(false);
            Img_selected.Find("Normal").SetActive(selected);
        }
    }
    /// <summary>
    /// Counterpart of SetImageSelected for the wolf marker; on deselect the normal marker is left
    /// untouched and is hidden with its parent.
    /// </summary>
    public void SetWolfSelected(bool selected)
    {
        if (Img_selected.gameObject.activeSelf != selected)
        {
            Img_selected.SetActive(selected);
            Img_selected.Find("Wolf").SetActive(selected);
            if (selected)
            {
                Img_selected.Find("Normal").SetActive(false);
            }
        }
    }
    /// <summary>
    /// Sets the nodes directly instead of going through the activeSelf check in SetWolfSelected.
    /// </summary>
    public void CleanWolfState()
    {
        Comp_wolfKillNumber.SetActive(false);
        Img_selected.SetActive(false);
    }

    public void SetWolfKillNumber(int number)
    {
        Comp_wolfKillNumber.SetActive(true);
        // The sprite name is built from the count, so 3 picks the sprite named hao3 from the room
        // atlas; the atlas needs one sprite for each count used.
        roomUI.atlasCollection.ChangeSprite(Comp_wolfKillNumber.Find("Image").GetOrAdd<Image>(), "hao" + number);
    }

    public void HideWolfKillNumber()
    {
        Comp_wolfKillNumber.SetActive(false);
    }
    /// <summary>
    /// True for the four voting processes; OnItemClick uses it to keep the player stored in
    /// baiChiUid from voting.
    /// </summary>
    public bool OperProcessTypeIsTouPiao()
    {
        if (roomUI.currentOperProcess == OperProcessType.FangZhuPkTouPiao || roomUI.currentOperProcess == OperProcessType.FangZhuTouPiao
                || roomUI.currentOperProcess == OperProcessType.JingZhangPkTouPiao || roomUI.currentOperProcess == OperProcessType.JingZhangTouPiao)
            return true;

        return false;
    }

    public void SetRoomMaster(bool _isMaster)
    {
        mIsRoomMaster = _isMaster;
        Ima_RoomHouse.transform.SetActive(_isMaster);
    }

    /// <summary>
    /// Clears every other seat's highlight, highlights this seat and opens the identity notes panel
    /// with showJob. The cancel button is offered only before the game starts and only to the room
    /// master. The callback writes the chosen job back through SetJobImage, so showJob follows the
    /// player's note.
    /// </summary>
    void SetMenu()
    {
        //清除其他任何玩家选中
        if (PlayerClickButtonEvent != null)
        {
            PlayerClickButtonEvent();
        }
        SetImageSelected(true);
        GameAudioPlayer.PlayTrigger();
        bool IsShowCancelBtn = false;
        if (!roomUI.mInGame && roomUI.IsMyRoomMaster())
        {
            IsShowCancelBtn = true;
        }
        NotesIdentity2UI.ShowUI(this, uid, showJob, IsShowCancelBtn, (Job job) =>
        {
            SetJobImage(job);
        });
    }

    void OnItemClick(PointerEventData obj)
    {
        // Outside the four voting processes, the notes menu opens when the seat is occupied and
        // IsMyOperProcess is false. IsMyOperProcess is also true on the local player's own seat,
        // so that seat opens no menu here. The guards below then decide whether the same click
        // also becomes a target choice.
        if (roomUI.currentOperProcess != OperProcessType.FangZhuPkTouPiao && roomUI.currentOperProcess != OperProcessType.FangZhuTouPiao &&
            roomUI.currentOperProcess != OperProcessType.JingZhangPkTouPiao && roomUI.currentOperProcess != OperProcessType.JingZhangTouPiao
            && !IsMyOperProcess() && IsHavePlayer())
        {
            SetMenu();
        }
        // Dead seats cannot be picked, except during CheriffPower.
        if (roomUI.currentOperProcess != OperProcessType.CheriffPower && Img_death.gameObject.activeSelf)
            return;
        if (roomUI.isNoTime)
            return;
        // During CheriffPower, only seats marked by SetPolicUpAndDown can be picked.
        if (roomUI.currentOperProcess == OperProcessType.CheriffPower && !isPolicSelect)
            return;
        if (mode.baiChiUid == DataPool.Instance.LocalUID && OperProcessTypeIsTouPiao())
        {
            MessageBox.Prompt(L10N.Localize("你已被翻牌不能投票"), 3.0f);
            return;
        }
        // The speaking processes only log, so no target is sent.
        if (roomUI.currentOperProcess == OperProcessType.FangZhuFaYan || roomUI.currentOperProcess == OperProcessType.FangZhuPkFaYan ||
            roomUI.currentOperProcess == OperProcessType.JingZhangFaYan || roomUI.currentOperProcess == OperProcessType.JingZhangPkFaYan ||
            roomUI.currentOperProcess == OperProcessType.WanShangSiWangLiuYiYan || roomUI.currentOperProcess == OperProcessType.FangZhuLiuYiYan)
        {
            Debug.Log("弹出选择进入人物信息和");
        }
        else if (roomUI.OnButtonClickEvent != null)
        {
            // Raising the shared event first clears the other seats, so the new pick replaces any
            // earlier highlight.
            if (PlayerClickButtonEvent != null)
            {
                PlayerClickButtonEvent();
            }
            if (roomUI.currentOperProcess == OperProcessType.LangRenZhiXingDongZuo)
            {
                SetWolfSelected(true);
                GameAudioPlayer.PlayKnife();
            }
            else
            {
                SetImageSelected(true);
                GameAudioPlayer.PlayTrigger();
            }
            // The seat's uid is reported, not its seat number.
            roomUI.OnButtonClickEvent(uid);
        }
    }

    /// <summary>
    /// True when the current process is the local player's own action turn: SORCERESS, a living
    /// SEER, a living WEREWOLF, or the sheriff during CheriffPower. It is also true for a dead
    /// HUNTER in any process, and whenever this seat holds the local player.
    /// </summary>
    public bool IsMyOperProcess()
    {
        if (roomUI.currentOperProcess == OperProcessType.NvWuZhiXingDongZuo && roomUI.myJob == Job.SORCERESS)
        {
            return true;
        }
        if (roomUI.currentOperProcess == OperProcessType.YuYanJiaZhiXingDongZuo && roomUI.myJob == Job.SEER && !roomUI.IsSelfDied)
        {
            return true;
        }
        if (roomUI.currentOperProcess == OperProcessType.LangRenZhiXingDongZuo && roomUI.myJob == Job.WEREWOLF && !roomUI.IsSelfDied)
        {
            return true;
        }
        if ((roomUI.currentOperProcess == OperProcessType.CheriffPower) && DataPool.Instance.LocalUID == DataPool.Instance.CheriffUID)
        {
            return true;
        }
        if (roomUI.myJob == Job.HUNTER && roomUI.IsSelfDied)
        {
            return true;
        }
        if (DataPool.Instance.IsSelf(uid))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// the process to create box with ui update.
    /// </summary>
    /// <param name="num"></param>
    public void CreateBox(int num, RoomUI _roomUI)
    {
        // Must run before the seat is used, since roomUI is only set here; the number is drawn
        // both as sprites and as plain text.
        seatNum = num;
        roomUI = _roomUI;
        NumberSpriteShortcut.SetNumber(Lbl_num, num);
        Lbl_num.Find("Text").SetText(num.ToString());
    }

    /// <summary>
    /// type 0 shows Up and 1 shows Down; any other value shows neither but still makes the seat
    /// selectable during CheriffPower.
    /// </summary>
    public void SetPolicUpAndDown(int type)
    {
        Comp_PolicPos.SetActive(true);
        Comp_PolicPos.Find("Up").SetActive(type == 0);
        Comp_PolicPos.Find("Down").SetActive(type == 1);
        isPolicSelect = true;
    }


    public void CleanPolicUpandDown()
    {
        Comp_PolicPos.SetActive(false);
        Comp_PolicPos.Find("Up").SetActive(false);
        Comp_PolicPos.Find("Down").SetActive(false);
        isPolicSelect = false;
    }

    /// <summary>
    /// -1 hides both icons, 0 shows the woman icon and 1 the man icon; any other value leaves the
    /// icons unchanged.
    /// </summary>
    public void SetPlayerSex(int _sex)
    {
        if (_sex == -1)
        {
            img_sex_Woman.SetActive(false);
            img_sex_Man.SetActive(false);
            return;
        }
        else if (_sex == 0)//女
        {
            img_sex_Woman.SetActive(true);
            img_sex_Man.SetActive(false);
        }
        else if (_sex == 1)//男
        {
            img_sex_Woman.SetActive(false);
            img_sex_Man.SetActive(true);
        }
    }

    /// <summary>
    /// Names longer than four characters are cut to four plus two dots, so abcdefg shows as abcd..;
    /// null or empty clears the label.
    /// </summary>
    public void setPlayerName(string _name)
    {
        if (string.IsNullOrEmpty(_name))
        {
            Lbl_name.SetText(string.Empty);
        }
        else if (_name.Length > 4)
        {
            Lbl_name.SetText(_name.Substring(0, 4) + "..");
        }
        else
        {
            Lbl_name.SetText(_name);
        }
    }
    /// <summary>
    /// sitMap.key is the player's uid, and the last decimal digit of sitMap.value is the ready
    /// flag. Calling this again with the uid already on the seat only marks the seat online and
    /// returns. remotePlayerInfoList must hold the uid, because the lookup below indexes it
    /// directly.
    /// </summary>
    public void SetRemotePlayerInfo(IntIntME sitMap)
    {
        int UID = sitMap.key;
        mIsOnline = true;
        if (uid == UID)
        {
            return;
        }
        info = roomUI.remotePlayerInfoList[UID];
        Comp_ImgHeadPic.Find("head").GetOrAdd<HeadPicShow_C>().ShowHeadPic(info);

        uid = UID;
        // For the local player, the self marker, the sex frame (pink for sex 0, yellow otherwise)
        // and the local name replace the remote details.
        if (DataPool.Instance.IsSelf(uid))
        {
            if (DataPool.Instance.localPlayer.sex == 0)
            {
                Comp_IsSelf.Find("Ima_woman").SetActive(true);
                //头像边框
                img_sex_Woman.SetActive(true);

                Ima_pink.SetActive(true);
                Ima_blue.SetActive(false);
                Ima_yellow.SetActive(false);
            }
            else
            {
                Comp_IsSelf.Find("Ima_man").SetActive(true);
                img_sex_Man.SetActive(true);
                Ima_pink.SetActive(false);
                Ima_blue.SetActive(false);
                Ima_yellow.SetActive(true);
            }
            Comp_IsSelf.SetActive(DataPool.Instance.IsSelf(uid));
            if (DataPool.Instance.localPlayer.name.Length > 4)
                Lbl_name.SetText(DataPool.Instance.localPlayer.name.Substring(0, 4) + "..");
            else
                Lbl_name.SetText(DataPool.Instance.localPlayer.name);

            // The default head background is turned off on the local seat; CleanPlayerInfo enables
            // it again.
            Comp_ImgHeadPic.GetOrAdd<Image>().enabled = false;
        }

        // A nonzero process means a game is running, so the seat switches to its in-game look.
        // Otherwise it shows speaking and ready state.
        if (roomUI.mRoomInfo.baseInfo.process != 0)
        {
            IntheGame();
        }
        else//process==0 游戏还没开始， 看case playeInRoom.
        {
            if (roomUI.currentSpeakUid == uid)
            {
                BeginSpeak(true);
            }
            else
            {
                BeginSpeak(false);
            }
            // For example, a value of 21 gives 21 % 10 = 1, which is ready.
            ReadyGame(sitMap.value % 10);
        }
    }

    public void IntheGame()
    {
        OnBeginGameNotifyEvent(null);
    }

    public void ReadyGame(int _ready)
    {
        SetReadyState(_ready);
    }


    public bool IsHavePlayer()
    {
        if (uid == -1)
            return false;
        return true;
    }


    /// <summary>
    /// info is cleared even on an empty seat. For an occupied seat, every occupant mark is reset
    /// and the blue frame of an empty seat is restored.
    /// </summary>
    public void CleanPlayerInfo()
    {
        info = null;
        if (uid == -1)
            return;

        BeginSpeak(false);
        uid = -1;
        Comp_ImgHeadPic.Find("head").GetOrAdd<HeadPicShow_C>().Clean();

        Lbl_name.SetText(string.Empty);
        Lbl_vip.SetText(string.Empty);
        img_sex_Woman.SetActive(false);
        img_sex_Man.SetActive(false);
        Lbl_name.SetText(string.Empty);
        mReady = 0;
        mIsOnline = false;
        Comp_ready.SetActive(false);
        Comp_Offline.SetActive(false);
        Img_trumpet.SetActive(false);
        SetRoomMaster(false);
        Comp_IsSelf.SetActive(false);
        Ima_pink.SetActive(false);
        Ima_yellow.SetActive(false);
        Ima_blue.SetActive(true);
        Comp_ImgHeadPic.GetOrAdd<Image>().enabled = true;
    }

    /// <summary>
    /// Any nonzero value shows the ready mark, but mReady keeps the exact value.
    /// </summary>
    public void SetReadyState(int _ready)//0-NotReady,1-Ready
    {
        mReady = _ready;
        if (_ready == 0)
        {
            Comp_ready.SetActive(false);
        }
        else
        {
            Comp_ready.SetActive(true);
        }
    }

    #region 和身份有关的变换
    public Job realJob;//这个是身份object中真正的身份, 因为有好人假冒，狼刀错。
    /// <summary>
    /// The job currently drawn on the seat; it is also the job the notes menu opens with.
    /// </summary>
    public Job showJob;

    /// <summary>
    /// Maps each listed job to a one-character label; None, and any job not listed such as
    /// GOODMAND, gives an empty string.
    /// </summary>
    string GetJobText(Job _job)
    {
        string job = string.Empty;
        switch (_job)
        {
            case Job.CIVILIAN: job = "平"; break;
            case Job.CUPID: job = "丘"; break;
            case Job.GUARD: job = "守"; break;
            case Job.HUNTER: job = "猎"; break;
            case Job.HYBRID: job = "混"; break;
            case Job.IDIOT: job = "白"; break;
            case Job.None: job = string.Empty; break;
            case Job.SEER: job = "预"; break;
            case Job.SORCERESS: job = "巫"; break;
            case Job.THIEF: job = "盗"; break;
            case Job.WEREWOLF: job = "狼"; break;
        }
        return job;
    }
    /// <summary>
    /// realJob is stored even when identities are hidden, so HideRole(false) can restore the role
    /// later; the text and image show it only while identities are not hidden.
    /// </summary>
    public void SetJob(Job _job)
    {
        SetJobText(SettingManager.IsHideIdentity ? string.Empty : GetJobText(_job));
        realJob = _job;
        if (!SettingManager.IsHideIdentity)
            SetJobImage(_job);
    }
    //竞选流程中弹出选择身份框得选中
    public void SetJobImage(Job _job)
    {
        // Only showJob changes here, not realJob, so HideRole(false) restores the real job rather
        // than the noted one.
        showJob = _job;
        roomUI.atlasCollection.ChangeSprite(Img_job, GameData.Instance.GetSmallJobSprite(_job));
    }

    /// <summary>
    /// Only the sprite changes; no guessed job is stored.
    /// </summary>
    public void SetGuessJobImage(Job _job)
    {
        roomUI.atlasCollection.ChangeSprite(Img_guessJob, GameData.Instance.GetSmallJobSprite(_job));
    }

    /// <summary>
    /// Hiding draws Job.None and clears the text. Unhiding redraws from realJob, which SetJob and
    /// SetCampImage keep up to date even while identities are hidden.
    /// </summary>
    public void HideRole(bool _isHide)
    {
        if (_isHide)
        {
            SetJobImage(Job.None);
            SetJobText(string.Empty);
        }
        else
        {
            SetJobImage(realJob);
            SetJobText(GetJobText(realJob));
        }
    }

    /// <summary>
    /// Camp 1 sets realJob to GOODMAND and any other value sets it to WEREWOLF; showJob and the job
    /// text are not updated.
    /// </summary>
    public void SetCampImage(int _camp)
    {
        if (_camp == 1)
        {
            realJob = Job.GOODMAND;
            if (!SettingManager.IsHideIdentity)
                roomUI.atlasCollection.ChangeSprite(Img_job, GameData.Instance.GetSmallJobSprite(Job.GOODMAND));
        }
        else
        {
            realJob = Job.WEREWOLF;
            if (!SettingManager.IsHideIdentity)

                roomUI.atlasCollection.ChangeSprite(Img_job, GameData.Instance.GetSmallJobSprite(Job.WEREWOLF));
        }
    }
    #endregion
    #region 和我之间的表现
    public bool isMySelf { get { return uid == DataPool.Instance.LocalUID; } }

    public bool isDeath = false;
    /// <summary>
    /// Alive clears the death marks. Dead sets them and, on the local seat, sets roomUI.IsSelfDied,
    /// which gates the SEER, WEREWOLF and HUNTER turns in IsMyOperProcess. Value 2 and any other
    /// value change nothing.
    /// </summary>
    public void SetDeathState(int _death)//0-online,1-Death,2-kill
    {
        if (_death == (int)DeathState.Alive)
        {
            isDeath = false;

            Img_death.SetActive(false);
            Ima_hei.SetActive(false);
        }
        else if (_death == (int)DeathState.Dead)
        {
            isDeath = true;
            if(isMySelf)
            {
                roomUI.IsSelfDied = true;
            }
            Img_death.SetActive(true);
            Ima_hei.SetActive(true);

        }
        else if (_death == 2)
        {
        }
    }
    public PolicType policeType = PolicType.None;
    /// <summary>
    /// The raw value is stored as a cast. Jingzhang shows the badge, ShangJing shows its mark, and
    /// None and TuiSHui hide both. Comp_exitPolice is hidden in every branch.
    /// </summary>
    public void SetPoliceImage(int _type)
    {
        policeType = (PolicType)_type;
        if (_type == (int)PolicType.Jingzhang)
        {
            Comp_policeBadge.SetActive(true);
            Comp_shangJing.SetActive(false);
            Comp_exitPolice.SetActive(false);
        }
        else if (_type == (int)PolicType.ShangJing)
        {
            Comp_policeBadge.SetActive(false);
            Comp_shangJing.SetActive(true);
            Comp_exitPolice.SetActive(false);
        }
        else if (_type == (int)PolicType.None)
        {
            Comp_policeBadge.SetActive(false);
            Comp_shangJing.SetActive(false);
            Comp_exitPolice.SetActive(false);
        }
        else if (_type == (int)PolicType.TuiSHui)
        {
            Comp_policeBadge.SetActive(false);
            Comp_shangJing.SetActive(false);
            Comp_exitPolice.SetActive(false);
        }
    }


    /// <summary>
    /// Ima_hei is shared with the death state, so going online hides the dark overlay even on a
    /// dead seat.
    /// </summary>
    public void SetOnline(bool isOnline)
    {
        mIsOnline = isOnline;
        Comp_Offline.SetActive(!isOnline);
        Ima_hei.SetActive(!isOnline);
    }

    public bool GetOnline()
    {
        return mIsOnline;
    }

    public void BeginSpeak(bool start)
    {
        Img_trumpet.SetActive(start);
    }

    void OnDisable()
    {
        PlayerClickButtonEvent -= OnOtherButtonClick;
        GameBackend.beginGameNotifyEvent -= OnBeginGameNotifyEvent;
        GameBackend.endGameNotifyEvent -= OnEndGameNotifyEvent;
        ChatMode.OnWorldMessageNotifyEvent -= OnReceiveWorldMsg;
        GameBackend.playerExecAnswerEvent -= AddSpeakTime;
    }
    void Start()
    {

    }
    /// <summary>
    /// Subscriptions last only while the seat is enabled and are paired with OnDisable. While
    /// disabled, the seat ignores other seats' clicks, game start, room chat and added speaking
    /// time.
    /// </summary>
    void OnEnable()
    {
        PlayerClickButtonEvent += OnOtherButtonClick;
        GameBackend.beginGameNotifyEvent += OnBeginGameNotifyEvent;
        GameBackend.endGameNotifyEvent += OnEndGameNotifyEvent;
        ChatMode.OnWorldMessageNotifyEvent += OnReceiveWorldMsg;
        GameBackend.playerExecAnswerEvent += AddSpeakTime;
    }
    void OnReceiveWorldMsg(ChatInformation obj)
    {
        // Only Text messages in the Room channel from this seat's uid show a bubble. A message
        // that arrives while the bubble is open restarts the timer, so the bubble stays three
        // seconds after the latest message.
        if (obj.chatExpand.uid != uid)//不是这个人发的消息去掉，
            return;

        if (obj.chatExpand.chatChannel == ChatChannel.Room && obj.messageType == ChatMessageType.Text)
        {
            if (Lbl_chatContent.parent.gameObject.activeSelf)
            {
                StopCoroutine(bubbleLifeCycle);
            }
            else
            {
                Lbl_chatContent.parent.SetActive(true);
            }
            Lbl_chatContent.SetText(obj.messageBody);
            bubbleLifeCycle = BubbleLifeCycle();
            StartCoroutine(bubbleLifeCycle);
        }
    }
    IEnumerator BubbleLifeCycle()
    {
        yield return new WaitForSeconds(3.0f);
        Lbl_chatContent.parent.SetActive(false);
    }
    void OnEndGameNotifyEvent(EndGameNotify obj)
    {
    }
    /// <summary>
    /// Clears the job, guessed job, death, selection, badge and trumpet marks and hides both job
    /// frames for a new round. realJob also becomes None through SetJob. roomUI must be set,
    /// because the image calls use its atlas.
    /// </summary>
    public void ResetUI()
    {
        Img_job.transform.parent.SetActive(false);
        SetJob(Job.None);
        SetJobImage(Job.None);
        SetJobText(string.Empty);
        Img_guessJob.transform.parent.SetActive(false);
        SetGuessJobImage(Job.None);
        Comp_policeBadge.SetActive(false);
        Img_death.SetActive(false);
        Ima_hei.SetActive(false);
        isDeath = false;
        SetImageSelected(false);
        Img_trumpet.SetActive(false);
        policeType = PolicType.None;
    }
    /// <summary>
    /// The argument is not read, which lets IntheGame pass null.
    /// </summary>
    void OnBeginGameNotifyEvent(BeginGameNotify obj)
    {
        Comp_ready.SetActive(false);
        Img_job.transform.parent.SetActive(true);
    }

    /// <summary>
    /// Declaration order gives Jingzhang 0, ShangJing 1, None 2 and TuiSHui 3, which are the ints
    /// SetPoliceImage compares against.
    /// </summary>
    public enum PolicType : int
    {
        Jingzhang,ShangJing,None,TuiSHui
    }
    public enum DeathState { Alive, Dead }
    #endregion

    #region 发言倒计时
    /// <summary>
    /// SpeakTime is the total used as the bar's denominator; SpeakEndTime is the time remaining.
    /// </summary>
    private float SpeakTime;//倒计时
    private float SpeakEndTime;//结束时间。
    /// <summary>
    /// Sets only the remaining time; the fill divides it by SpeakTime, which OnCountdown sets. The
    /// coroutine is stopped and restarted by name, so calling this twice does not leave two timers
    /// running.
    /// </summary>
    public void OnStartSpeak(int _countdown)
    {
        SpeakEndTime = _countdown;
        //开始倒计时
        Ima_Speak.SetActive(true);
        StopCoroutine("TimeSpeak");
        StartCoroutine("TimeSpeak");
    }
    public void OnEndSpeak()
    {
        // The fill is reset to full, so the next countdown starts from a full bar.
        Ima_Speak.SetActive(false);
        Ima_Speak.GetOrAdd<Image>().fillAmount = 1.0f;
    }
    public void OnCountdown(int _time)
    {
        SpeakTime = _time;
    }
    /// <summary>
    /// Any PlayerExecAnswer adds 30 to the total, not to the remaining time. With 60 remaining out
    /// of 60, the fill drops from 1 to 60/90, about 0.67.
    /// </summary>
    private void AddSpeakTime(PlayerExecAnswer obj)
    {
        SpeakTime += 30;
    }
    /// <summary>
    /// Each pass takes 0.12 off the remaining time but waits at least 0.1 seconds. A remaining
    /// value of 12 therefore empties in about 100 passes, roughly 10 seconds, and the loop ends
    /// once the value reaches zero or below.
    /// </summary>
    IEnumerator TimeSpeak()
    {
        while (SpeakEndTime > 0)
        {
            SpeakEndTime -= 0.12f;
            Ima_Speak.GetOrAdd<Image>().fillAmount = SpeakEndTime / SpeakTime;
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion


}
