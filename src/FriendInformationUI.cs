/*
 * Shows a friend's profile inside the "RoleInformationUI" window, using the FriendData passed to
 * ShowUI. SetUI fills the fields that FriendData already holds: sex icon, head picture, name,
 * online state and level. InitUI asks the backend for the friend's details. The answer arrives
 * through GetFriendDataAnswerAction, is stored in friendInfoData, and then drives the age, photo
 * album and win/loss record. photoList is built by PhotoAlbumInit and read again by OnLookPic, so
 * the album viewer gets the whole gallery.
 */
using protocol.v2;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CALVADOR;

/// <summary>
/// 好友信息界面
/// </summary>
public class FriendInformationUI : RoleInformationUI
{
    //好友信息
    public FriendData friendData;
    //好说详细信息
    public FriendInfoData friendInfoData;

    //玩家相册字典
    private SortedDictionary<int, UserPhoto> photoList;


    /// <summary>
    /// Reads friendData, so friendData must be assigned through ShowUI before anything asks for
    /// Uid.
    /// </summary>
    public override int Uid
    {
        get
        {
            return friendData.uid;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        // The details are not returned here; they come later through OnGetFriendDataAnswer, which
        // only runs while the handler from OnAddListener is subscribed.
        GameBackend.RequestGetFriendData(friendData.uid);
    }

    /// <summary>
    /// 申请好友
    /// </summary>
    private void OnAddFriend()
    {
        GameBackend.RequestAddFriend(friendData.uid);
        // The window closes as soon as the request is sent; it does not wait for the server's
        // answer.
        Destroy(gameObject);
    }

    /// <summary>
    /// 删除好友
    /// </summary>
    private void OnDeleteFriend()
    {
        GameBackend.RequestDeleteFriend(friendData.uid);
        Destroy(gameObject);
    }

    /// <summary>
    /// 得到好友信息
    /// </summary>
    private void OnGetFriendDataAnswer(FriendInfoData obj)
    {
        friendInfoData = obj;
        // ShowInformation and everything it calls read friendInfoData, so the assignment has to
        // come first.
        ShowInformation();
    }

    /// <summary>
    /// 赋界面
    /// </summary>
    protected override void SetUI()
    {
        base.SetUI();
        //设置性别
        if (friendData.sex == 0)
        {
            // A sex value of 0 selects the "2nv" sprite; every other value falls through to
            // "2nan".
            atlas.ChangeSprite(Sex.GetOrAdd<Image>(), "2nv");
        }
        else
        {
            atlas.ChangeSprite(Sex.GetOrAdd<Image>(), "2nan");
        }
        //设置头像
        headPic.GetOrAdd<HeadPicShow_C>().ShowHeadPic(friendData);
        //设置名字
        fName.SetText(friendData.name);

        // A friend counts as online when nowSid is non-empty; child 0 of lineState shows the
        // online state and child 1 the offline state.
        bool isOnLine = !string.IsNullOrEmpty(friendData.nowSid);
        lineState.GetChild(0).SetActive(isOnLine);
        lineState.GetChild(1).SetActive(!isOnLine);

        //设置等级
        level.SetText("Lv" + friendData.level);

        //显示删除好友按钮
        deleteFriendBtn.SetActive(true);

        //隐藏申请按钮
        AddFriendBtn.SetActive(false);
    }

    private void ShowInformation()
    {
        //设置年龄
        Age.SetText(friendInfoData.age.ToString());
        //初始化相册信息
        PhotoAlbumInit();
        //初始化战绩
        InitRecord();
    }

    protected override void PhotoAlbumInit()
    {
        base.PhotoAlbumInit();

        // The gallery is kept in a field because OnLookPic hands the whole collection to AlbumUI.
        photoList = PhotoAlbumManager.GetGallery(friendInfoData.pictures);
        InitPhotoView(photoList);
    }

    public void InitPhotoView(SortedDictionary<int, UserPhoto> photos)
    {
        // SortedDictionary enumerates in ascending key order, so the photo slots are created in
        // key order.
        foreach (var item in photos)
        {
            GameObject Cmp_ItemNew = StaticFuntion.CreatePrefabSetZero(Cmp_Item.gameObject, HeadPhotos);
            OnInitPhotoViewItem(Cmp_ItemNew, item.Value);
        }
    }

    protected void OnInitPhotoViewItem(GameObject Cmp_Item, UserPhoto photo)
    {
        var add = Cmp_Item.transform.Find("Comp_add");
        var delete = Cmp_Item.transform.Find("Comp_delete");
        var upload = Cmp_Item.transform.Find("Comp_upload");
        var photoView = Cmp_Item.transform.Find("Comp_photo");
        //设置按钮状态
        add.SetActive(false);
        upload.SetActive(false);
        //判断是否是空照片
        photoView.SetActive(!string.IsNullOrEmpty(photo.URL));
        delete.SetActive(false);
        //设置照片
        photoView.GetOrAdd<HeadPicShow_C>().ShowXiangCe(0, photo.URL, null, string.Empty, 157.65f, 105.1f);

        var uEventListener = Cmp_Item.transform.GetOrAdd<uEventListener>();
        uEventListener.Reset();
        // OnLookPic reads this UserPhoto back from the clicked object.
        uEventListener.parameter = photo;

        uEventListener.PointerClicked += OnLookPic;

    }

    private void OnLookPic(PointerEventData obj)
    {
        var photo = (UserPhoto)obj.pointerPress.GetOrAdd<uEventListener>().parameter;
        if (!string.IsNullOrEmpty(photo.URL))
        {
            // Clicks on empty slots do nothing; otherwise the album opens at this photo's index
            // within photoList.
            AlbumUI.ShowUI(photoList, photo.index);
        }
    }

    /// <summary>
    /// 初始化战绩
    /// </summary>
    private void InitRecord()
    {
        int totalWinTimes = friendInfoData.totalWinTimes;
        int totalLose = friendInfoData.totalTimes - friendInfoData.totalWinTimes;
        // Mathf.Max keeps the divisor at 1 or more: with 0 games played the rate is 0/1 = 0. With
        // 7 wins out of 10 games there are 3 losses and the rate is 0.7.
        var probability = totalWinTimes / (float)Mathf.Max(friendInfoData.totalTimes, 1);
        var percent = (float)System.Math.Round(probability * 100, 2);
        // The percent is rounded to two decimals and then truncated by the int cast. For example,
        // 2 wins out of 3 gives 66.67, which shows as "66%".
        string probabilityText = string.Format(L10N.Localize("胜{0} 负{1} 胜率{2}"), totalWinTimes, totalLose, (int)percent + "%");
        WinningProbability.Find("Text").SetText(probabilityText);

        // Slots 0 to 5 hold the seer, sorceress, hunter, civilian, werewolf and idiot records, in
        // that order.
        SetRecordItem(GetOrAddItem(0), friendInfoData.seerWinTimes.ToString(), friendInfoData.seerFailTimes.ToString());
        SetRecordItem(GetOrAddItem(1), friendInfoData.sorceressWinTimes.ToString(), friendInfoData.sorceressFailTimes.ToString());
        SetRecordItem(GetOrAddItem(2), friendInfoData.hunterWinTimes.ToString(), friendInfoData.hunterFailTimes.ToString());
        SetRecordItem(GetOrAddItem(3), friendInfoData.civilianWinTimes.ToString(), friendInfoData.civilianFailTimes.ToString());
        SetRecordItem(GetOrAddItem(4), friendInfoData.wereWolfWinTimes.ToString(), friendInfoData.wereWolfFailTimes.ToString());
        SetRecordItem(GetOrAddItem(5), friendInfoData.idiotWinTimes.ToString(), friendInfoData.idiotFailTimes.ToString());
    }

    protected override void OnShowBigHeadPic()
    {
        base.OnShowBigHeadPic();
        // The big head picture opens only after the details have arrived, even though the portrait
        // itself comes from friendData.
        if(friendInfoData != null)
        {
            BigHeadPicShowUI.ShowUI(friendData.portrait);
        }
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        GameBackend.GetFriendDataAnswerAction += OnGetFriendDataAnswer;
        deleteFriendBtn.GetOrAdd<Button>().onClick.AddListener(OnDeleteFriend);
        AddFriendBtn.GetOrAdd<Button>().onClick.AddListener(OnAddFriend);
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        // Each subscription added in OnAddListener is removed here, so the backend answer and
        // button clicks stop reaching this window.
        GameBackend.GetFriendDataAnswerAction -= OnGetFriendDataAnswer;
        deleteFriendBtn.GetOrAdd<Button>().onClick.RemoveListener(OnDeleteFriend);
        AddFriendBtn.GetOrAdd<Button>().onClick.RemoveListener(OnAddFriend);
    }

    public static void ShowUI(FriendData friendData)
    {
        // The callback places the FriendData on the created script; Uid, InitUI, SetUI and the
        // button handlers all read it.
        GUIManager.Instance.ShowChildUI<FriendInformationUI>("RoleInformationUI", script => { script.friendData = friendData; });
    }
}
