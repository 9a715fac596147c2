/*
 * Shows the profile of a player who is neither the local player nor a friend, fetching the data
 * from the server. ShowUI picks the window: the local uid opens MyInformationUI, a friend opens
 * FriendInformationUI, and any other uid loads the RoleInformationUI prefab with this script and
 * sets uid. InitUI sets the add/delete buttons and requests the data. OnGetFriendDataAnswer stores
 * the answer, builds the read-only photo strip, then fills the rest through SetUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
//陌生人信息
public class StrangerInformation : RoleInformationUI
{
    int uid;
    /// <summary>
    /// Null until the GetFriendDataAnswerAction answer arrives. SetUI, InitRecord and
    /// PhotoAlbumInit dereference it, and in this class they are reached only from that answer.
    /// </summary>
    protocol.v2.FriendInfoData friendInfoData;
    SortedDictionary<int, UserPhoto> photoList = new SortedDictionary<int, UserPhoto>();
    public override int Uid
    {
        get { return uid; }
    }

    /// <summary>
    /// Does not call base.InitUI, whose SetUI call would read friendInfoData before it is set; the
    /// window stays unfilled until the answer arrives.
    /// </summary>
    protected override void InitUI()
    {
        deleteFriendBtn.SetActive(isMyFriend);
        AddFriendBtn.SetActive(!isMyFriend);
        GameBackend.RequestGetFriendData(uid);
    }

    void OnAddFriend()
    {
        // Sends the request and closes at once, without waiting for the server's answer.
        GameBackend.RequestAddFriend(uid);
        Destroy(gameObject);
    }

    void OnDeleteFriend()
    {
        GameBackend.RequestDeleteFriend(uid);
        Destroy(gameObject);
    }

    void OnGetFriendDataAnswer(protocol.v2.FriendInfoData obj)
    {
        this.friendInfoData = obj;
        PhotoAlbumInit();
        SetUI();
    }

    protected override void SetUI()
    {

        if (friendInfoData.friends.sex == 0)
        {
            atlas.ChangeSprite(Sex.GetOrAdd<Image>(),"woman");
        }
        else
        {
            atlas.ChangeSprite(Sex.GetOrAdd<Image>(), "man");
        }
        headPic.GetOrAdd<HeadPicShow_C>().ShowHeadPic(uid, friendInfoData.friends.portrait);
        fName.SetText(friendInfoData.friends.name) ;
        // A non-empty nowSid counts as online: child 0 of LineState is shown when online, and
        // child 1 otherwise.
        bool onLine = !string.IsNullOrEmpty(friendInfoData.friends.nowSid);
        lineState.GetChild(0).SetActive(onLine);
        lineState.GetChild(1).SetActive(!onLine);
        level.SetText(UtilRankUI.GetChengHaoByLev(friendInfoData.friends.level)) ;
		Age.SetText(friendInfoData.age.ToString()) ;
        InitRecord();
    }

    #region 改代码

    /// <summary>
    /// 花瓣相册初始化。
    /// </summary>
    protected override void PhotoAlbumInit()
    {
        base.PhotoAlbumInit();
		photoList = PhotoAlbumManager.GetGallery(friendInfoData.pictures);
        // Unity's bool conversion is false for a destroyed object, so no items are built if the
        // window was closed before the answer.
        if (gameObject)
        {
            InitPhotoView(photoList);
        }
    }

    public void InitPhotoView(SortedDictionary<int, UserPhoto> photos)
    {
        // Builds one item per gallery entry, in key order, with no empty add slot; HeadPhotos is
        // not cleared first.
        foreach (KeyValuePair<int, UserPhoto> v in photos)
        {
            
            GameObject Cmp_Item = StaticFuntion.CreatePrefabSetZero(this.Cmp_Item.gameObject, HeadPhotos);
            OnInitPhotoViewItem(Cmp_Item, v.Value);
        }

    }
    /// <summary>
    /// 初始化照片WarpContent item
    /// </summary>
    /// <param name="Cmp_Item"></param>
    /// <param name="photo"></param>
    protected void OnInitPhotoViewItem( GameObject Cmp_Item,  UserPhoto photo)
    {
        // Read-only item: add, upload and delete stay hidden, and the photo panel shows only when
        // the URL is non-empty. A click opens the album through OnLookPic.
        Transform Comp_add = Cmp_Item.transform.Find("Comp_add");
        Transform Comp_delete = Cmp_Item.transform.Find("Comp_delete");
        Transform Comp_upload = Cmp_Item.transform.Find("Comp_upload");
        Transform Comp_photo = Cmp_Item.transform.Find("Comp_photo");

        Comp_add.SetActive(false);
        Comp_upload.SetActive(false);
        Comp_photo.SetActive(!string.IsNullOrEmpty(photo.URL));
        Comp_delete.SetActive(false);

        Comp_photo.GetOrAdd<HeadPicShow_C>().ShowXiangCe(0, photo.URL);
        uEventListener Item = Cmp_Item.transform.GetOrAdd<uEventListener>();
        Item.Reset();
        Item.parameter = photo;
        Item.PointerClicked += OnLookPic;

    }

    /// <summary>
    /// 查看图片
    /// </summary>
    void OnLookPic(PointerEventData obj)
    {
        UserPhoto itemData = (UserPhoto)obj.pointerPress.GetOrAdd<uEventListener>().parameter;
        // Only photos with a URL open AlbumUI, positioned at the clicked photo's index within
        // photoList.
        if (!string.IsNullOrEmpty(itemData.URL))
        {
            AlbumUI.ShowUI(photoList, itemData.index);
        }
    }
    #endregion
    protected override void OnShowBigHeadPic()
    {
        base.OnShowBigHeadPic();
        // The head click can come before the data answer, so nothing opens until friendInfoData is
        // set.
        if (friendInfoData != null)
        {
            BigHeadPicShowUI.ShowUI(friendInfoData.friends.portrait);
        }
    }

    void InitRecord()
    {
        // Win rate: with totalTimes 0, Mathf.Max divides by 1, so the line reads 0 wins, 0 losses
        // and "0%". With 5 of 8 games won, per is 62.5 and shows "62%".
        int winTimes = friendInfoData.totalWinTimes;
        int loseTimes = friendInfoData.totalTimes - friendInfoData.totalWinTimes;
        float p = (float)winTimes / Mathf.Max(friendInfoData.totalTimes, 1);
        float per = (float)Math.Round(p * 100, 2);
        string text = string.Format(L10N.Localize("胜{0} 负{1} 胜率{2}"), winTimes, loseTimes, (int)(per) + "%");

        WinningProbability.Find("Text").SetText(text);

        // Slots 0 to 5 hold seer, sorceress, hunter, civilian, wereWolf and idiot, in that order,
        // matching their icons from GetOrAddItem.
        SetRecordItem(GetOrAddItem(0), friendInfoData.seerWinTimes.ToString(), friendInfoData.seerFailTimes.ToString());
        SetRecordItem(GetOrAddItem(1), friendInfoData.sorceressWinTimes.ToString(), friendInfoData.sorceressFailTimes.ToString());
        SetRecordItem(GetOrAddItem(2), friendInfoData.hunterWinTimes.ToString(), friendInfoData.hunterFailTimes.ToString());
        SetRecordItem(GetOrAddItem(3), friendInfoData.civilianWinTimes.ToString(), friendInfoData.civilianFailTimes.ToString());
        SetRecordItem(GetOrAddItem(4), friendInfoData.wereWolfWinTimes.ToString(), friendInfoData.wereWolfFailTimes.ToString());
        SetRecordItem(GetOrAddItem(5), friendInfoData.idiotWinTimes.ToString(), friendInfoData.idiotFailTimes.ToString());

    }




    protected override void OnAddListener()
    {
        base.OnAddListener();
        // The answer event is static, so OnRemoveListener must remove this subscription; any
        // answer that arrives while subscribed fills this window.
        GameBackend.GetFriendDataAnswerAction += OnGetFriendDataAnswer;
        deleteFriendBtn.GetOrAdd<Button>().onClick.AddListener(OnDeleteFriend);
        AddFriendBtn.GetOrAdd<Button>().onClick.AddListener(OnAddFriend);
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        GameBackend.GetFriendDataAnswerAction -= OnGetFriendDataAnswer;
        deleteFriendBtn.GetOrAdd<Button>().onClick.RemoveListener(OnDeleteFriend);
        AddFriendBtn.GetOrAdd<Button>().onClick.RemoveListener(OnAddFriend);
    }

    public static void ShowUI(int uid)
    {

        // Routing: the local uid shows the own-profile window with canChangeInfo false, a uid
        // found in the friend list shows the friend window with that entry, and any other uid
        // shows this stranger window.
        if(DataPool.Instance.LocalUID == uid)
        {
            MyInformationUI.ShowUI(false);
        }
        else if (DataPool.Instance.friendList.Find(it => it.uid == uid) != null)
        {
            FriendInformationUI.ShowUI(DataPool.Instance.friendList.Find(it => it.uid == uid));
        }
        else
        {
            // The stranger window reuses the RoleInformationUI prefab; the delegate sets uid,
            // which InitUI then uses to request the data.
            CALVADOR.GUIManager.Instance.ShowChildUI<StrangerInformation>("RoleInformationUI", delegate (StrangerInformation script)
            {
                script.uid = uid;
            });
        }

        
    }
}
