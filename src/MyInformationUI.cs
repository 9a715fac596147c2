/*
 * Fills the local player's own profile window from DataPool.Instance.localPlayer: uid, level
 * progress, sex icons, head picture, name, title, age, overall and per-role win/lose records, and
 * an editable photo strip. InitUI runs SetUI, which in turn calls PhotoAlbumInit and InitRecord,
 * so these values are read when the window opens; later answers from GameBackend update the name,
 * head and photos. Photo uploads write the new photo into the shared DataPool.Instance.myPhotos
 * dictionary and send it with GameBackend.RequestChangePictures. The strip is rebuilt when
 * ChangePicturesAnswerAction arrives. OnAddListener and OnRemoveListener subscribe and unsubscribe
 * the same handlers, including the static GameBackend events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyInformationUI : UIBase
{
    protected Transform headPic;
    protected Transform fName;
    protected Transform level;
    protected Transform closeBtn;
    protected Transform WinningProbability;
    protected Transform Cmp_Item;
    protected Transform RecordItem;
    protected Transform HeadPhotos;
    protected AtlasCollection atlas;
    protected Transform Record;
    private Transform Age;
    private Transform Btn_ChangeName;
    private Transform Sex;
    private Transform Ima_sexdi;
    private Transform Amend_Name;
    private Transform ChangeNameBtn;
    private Transform CancelButton;
    //玉玺编号
    private Transform Text_YQ;
    // 称号背景
    private Transform Img_Lvl;

    private Transform But_AlterName;

    /// <summary>
    /// Photos currently shown. InitPhotoView sets this to the dictionary it is given, so after
    /// PhotoAlbumInit it is the same object as DataPool.Instance.myPhotos, and a write through
    /// either name changes both.
    /// </summary>
    SortedDictionary<int, UserPhoto> UserPhotoLst;
    /// <summary>
    /// OnAddListener and OnRemoveListener check this to decide whether the head picture gets a
    /// click handler; ShowUI sets it from its argument.
    /// </summary>
    private bool canChangeInfo = false;
    /// <summary>
    /// Cap on photo slots: InitPhotoView adds the empty add-photo slot only while fewer photos than
    /// this are held.
    /// </summary>
    int maxNumber = 6;
   
    public MyInformationUI()
    {
    }

    /// <summary>
    /// True when the friend list holds an entry whose uid equals Uid, which in this class always
    /// returns the local player's uid.
    /// </summary>
    public bool isMyFriend { get { var friend = DataPool.Instance.friendList.Find(it => it.uid == Uid); return friend != null; } }
  
    protected void Awake()
    {
        // Child transforms are cached once by path, and later methods use these fields without
        // null checks, so the prefab must contain each path.
        headPic = transform.Find("HeadImage/HeadPicShow_C");
        fName = transform.Find("NameAndLevel/Name");
        level = transform.Find("NameAndLevel/Level");
        Btn_ChangeName = transform.Find("Btn_ChangeName");
        Text_YQ = transform.Find("Text_YQ");
        closeBtn = transform.Find("Buttons/CloseBtn");
        RecordItem = transform.Find("RecordItem");
        Record = transform.Find("Record");
        WinningProbability = transform.Find("WinningProbability");
        Cmp_Item = transform.Find("Cmp_Item");
        HeadPhotos = transform.Find("HeadPhotos");

        // Sex and Age are looked up under the name transform, so fName has to be found before
        // these two lines.
        Sex = fName.Find("Sex");
        Ima_sexdi = transform.Find("NameAndLevel/Ima_sexdi");
        Age = fName.Find("Age");

        // Atlas used by every ChangeSprite call in this class, for both the record icons and the
        // sex icons.
        atlas = transform.GetOrAdd<AtlasCollection>();

        Img_Lvl= transform.Find("WinningProbability/Img_Lvl");

        But_AlterName = transform.Find("But_AlterName");
    }

    protected override void InitUI()
    {
        base.InitUI();
        // Text_YQ shows the local player's uid as plain digits.
        Text_YQ.SetText(DataPool.Instance.localPlayer.uid.ToString());
        // The progress bar is set only when the level table has an entry for the current level;
        // otherwise the slider and its text keep their prefab values.
        if (ConfigManager.LevelConfig.ContainsKey(DataPool.Instance.localPlayer.level)){
            LevelConfig.LevelItem levelMaxAndMinExp = ConfigManager.LevelConfig[DataPool.Instance.localPlayer.level];

            // The slider value is raw exp divided by this span, and the text is exp over maxExp:
            // with exp 150, minExp 100 and maxExp 300 the span is 200, the value 0.75 and the text
            // "150/300".
            float expSpan = levelMaxAndMinExp.maxExp - levelMaxAndMinExp.minExp;
          
            Img_Lvl.Find("Slider").GetOrAdd<Slider>().value = DataPool.Instance.localPlayer.exp / expSpan;
            Img_Lvl.Find("Slider/Text").SetText(DataPool.Instance.localPlayer.exp.ToString()+"/"+ levelMaxAndMinExp.maxExp);
        }
        SetUI();
    }

    /// <summary>
    /// Returns the record row for a role slot. It reuses the Grid child at that index, or clones
    /// RecordItem into Grid when there is no child there yet. A clone is appended at the end, so it
    /// lands at the requested index only when indices are asked for in order from the current child
    /// count, as InitRecord does with 0 to 5. The icon is "5tubiao" for index 0 and "5tubiao" plus
    /// the index otherwise, e.g. "5tubiao3" for index 3.
    /// </summary>
    protected Transform GetOrAddItem(int index)
    {
        Transform item = null;
        if (Record.Find("Grid").childCount <= index)
        {
            item = StaticFuntion.CreatePrefab(RecordItem.gameObject, Record.Find("Grid")).transform;
        }
        else
        {
            item = Record.Find("Grid").GetChild(index);
        }
        atlas.ChangeSprite(item.Find("Image").GetOrAdd<Image>(), "5tubiao" + (index <= 0 ? string.Empty : index.ToString()));
        return item;
    }

    /// <summary>
    /// Writes a role's wins and losses into a record row, each after a fixed prefix label.
    /// </summary>
    protected void SetRecordItem(Transform item, string win, string lose)
    {
        item.Find("Lbl_Win").SetText( "胜 " + win);
        item.Find("Lbl_Lose").SetText( "负 " + lose);
    }
    /// <summary>
    /// Close button handler: destroys the whole window object rather than hiding it.
    /// </summary>
    void OnCloseUI()
    {
        Destroy(gameObject);
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        closeBtn.GetOrAdd<Button>().onClick.AddListener(OnCloseUI);
        Btn_ChangeName.GetOrAdd<Button>().onClick.AddListener(OnBtn_ChangeName);
        // The head picture becomes clickable only if canChangeInfo is already true when this runs.
        if (canChangeInfo)
        {
            headPic.GetOrAdd<Button>().onClick.AddListener(OnBtn_ChangeHeadPic);

        }

        // These static events keep a reference to this window until OnRemoveListener removes the
        // same handlers.
        GameBackend.ChangePicturesAnswerAction += OnChangePictures;
        GameBackend.changeNameAction += OnChangeName;
        GameBackend.ChangeHeadAction += OnChangeHead;
    }

    private void OnChangeName(protocol.v2.ChangeNameAnswer obj)
    {
        // Only answer state 0 shows the new name; any other state leaves the current name in
        // place.
        if (obj.state == 0)
        {
            fName.SetText(obj.name);
        }
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        closeBtn.GetOrAdd<Button>().onClick.RemoveListener(OnCloseUI);
        Btn_ChangeName.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_ChangeName);
        // Uses the same canChangeInfo check as OnAddListener.
        if (canChangeInfo)
        {
            headPic.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_ChangeHeadPic);
        }
        GameBackend.ChangePicturesAnswerAction -= OnChangePictures;
        GameBackend.changeNameAction -= OnChangeName;
        GameBackend.ChangeHeadAction -= OnChangeHead;
    }

    private void OnChangeHead(protocol.v2.changeHeadUrlAnswer obj)
    {
        // State 0 counts as success and gives a success prompt plus a head redraw from
        // localPlayer; any other state only shows the failure prompt.
        if (obj.state == 0)
            MessageBox.Prompt(L10N.Localize("头像修改成功"), 3);
        else
            MessageBox.Prompt(L10N.Localize("头像修改失败"), 3);
        if (obj.state == 0)
            headPic.GetOrAdd<HeadPicShow_C>().ShowHeadPic(DataPool.Instance.localPlayer);
    }

    void OnBtn_ChangeHeadPic()
    {
        // Head photo editing opens PhotoMenuUI with a placeholder photo at index -1 with an empty
        // URL. The first callback uploads through PhotoAlbumManager's XiangJi request, and the
        // second through its XiangCe request.
        UserPhoto headPhoto = new UserPhoto(-1, PhotoState.Approval, string.Empty);
        PhotoMenuUI.ShowUI(headPhoto,
           (UserPhoto UserPhoto) =>
           {
               PhotoAlbumManager.RequestUploadHeadPhotoByXiangJi((string url) =>
               {
                   
               });

           },
       (UserPhoto UserPhoto) =>
       {
           PhotoAlbumManager.RequestUploadHeadPhotoByXiangCe((string url) =>
           {

           });
          
       });
    }

    void OnBtn_ChangeName()
    {
        // Opens the separate rename window; its result comes back through changeNameAction to
        // OnChangeName.
        ChangeNameUI.ShowUI();
    }


    /// <summary>
    /// The local player's uid, used by isMyFriend and as the owner passed to ShowXiangCe.
    /// </summary>
    public int Uid { get { return DataPool.Instance.LocalUID; } }

    protected void SetUI()
    {

        // Sex value 0 picks the woman icon and backing; any other value picks the man ones.
        if (DataPool.Instance.localPlayer.sex == 0)
        {
            atlas.ChangeSprite(Sex.GetOrAdd<Image>(), "woman"); atlas.ChangeSprite(Ima_sexdi.GetOrAdd<Image>(), "womandi");
        }
        else
        { atlas.ChangeSprite(Sex.GetOrAdd<Image>(), "man"); atlas.ChangeSprite(Ima_sexdi.GetOrAdd<Image>(), "mandi"); }
        PhotoAlbumInit();
        headPic.GetOrAdd<HeadPicShow_C>().ShowHeadPic(DataPool.Instance.localPlayer);
        fName.SetText(DataPool.Instance.localPlayer.name);
        // The level line shows the title that UtilRankUI returns for the level, not the number
        // itself.
        level.SetText(UtilRankUI.GetChengHaoByLev(DataPool.Instance.localPlayer.level));
        Age.SetText(DataPool.Instance.localPlayer.age.ToString());
        InitRecord();
    }

    void InitRecord()
    {
        // Builds the overall line and six role rows. With totalTimes 7 and totalWinTimes 3 the
        // loss count is 4, p is 0.4286, and per rounds to 42.86. The int cast then prints "42%".
        // Mathf.Max makes zero games divide by 1, giving "0%" rather than NaN.
        int winTimes = DataPool.Instance.localPlayer.totalWinTimes;
        int loseTimes = DataPool.Instance.localPlayer.totalTimes - DataPool.Instance.localPlayer.totalWinTimes;
        float p = (float)winTimes / Mathf.Max(DataPool.Instance.localPlayer.totalTimes, 1);
        float per = (float)Math.Round(p * 100, 2);
        string text = string.Format(L10N.Localize("胜{0} 负{1} 胜率{2}"), winTimes, loseTimes, (int)(per) + "%");

        WinningProbability.Find("Text").SetText( text);

        // Row order fixes which role fills which slot and icon: 0 seer, 1 sorceress, 2 hunter, 3
        // civilian, 4 wereWolf, 5 idiot, going by the fields read.
        SetRecordItem(GetOrAddItem(0), DataPool.Instance.localPlayer.seerWinTimes.ToString(),     DataPool.Instance.localPlayer.seerFailTimes.ToString());
        SetRecordItem(GetOrAddItem(1), DataPool.Instance.localPlayer.sorceressWinTimes.ToString(), DataPool.Instance.localPlayer.sorceressFailTimes.ToString());
        SetRecordItem(GetOrAddItem(2), DataPool.Instance.localPlayer.hunterWinTimes.ToString(),   DataPool.Instance.localPlayer.hunterFailTimes.ToString());
        SetRecordItem(GetOrAddItem(3), DataPool.Instance.localPlayer.civilianWinTimes.ToString(), DataPool.Instance.localPlayer.civilianFailTimes.ToString());
        SetRecordItem(GetOrAddItem(4), DataPool.Instance.localPlayer.wereWolfWinTimes.ToString(), DataPool.Instance.localPlayer.wereWolfFailTimes.ToString());
        SetRecordItem(GetOrAddItem(5), DataPool.Instance.localPlayer.idiotWinTimes.ToString(),    DataPool.Instance.localPlayer.idiotFailTimes.ToString());
    }



    #region 改代码

    /// <summary>
    /// 花瓣相册初始化。
    /// </summary>
    protected void PhotoAlbumInit()
    {
        // Builds the strip from the shared myPhotos dictionary, so later writes to UserPhotoLst
        // also change DataPool.Instance.myPhotos.
        InitPhotoView(DataPool.Instance.myPhotos);
    }

    /// <summary>
    /// Rebuilds the photo strip from scratch. Old items are destroyed, one item is cloned from
    /// Cmp_Item per entry in key order, and one extra empty item is added while the count is under
    /// maxNumber. With two photos the strip gets three items; the last is a new UserPhoto with
    /// index 2 and an empty URL, which shows the add control.
    /// </summary>
    public void InitPhotoView(SortedDictionary<int, UserPhoto> photos)
    {
        
        // Clearing first keeps repeated calls, such as those from OnChangePictures, from stacking
        // duplicate items.
        HeadPhotos.DestroyChildren();
        UserPhotoLst = photos;
        foreach (KeyValuePair<int, UserPhoto> v in UserPhotoLst)
        {
            GameObject Cmp_Item = StaticFuntion.CreatePrefabSetZero(this.Cmp_Item.gameObject, HeadPhotos);
            OnInitPhotoViewItem(Cmp_Item, v.Value);
        }
        if (UserPhotoLst.Count < maxNumber)
        {
            GameObject Cmp_Item = StaticFuntion.CreatePrefabSetZero(this.Cmp_Item.gameObject, HeadPhotos);
            // The empty slot's index is the current photo count, and an upload into it stores the
            // photo under that key.
            OnInitPhotoViewItem(Cmp_Item, new UserPhoto(UserPhotoLst.Count, PhotoState.Approval, string.Empty));
        }
    }
    /// <summary>
    /// 初始化照片WarpContent item
    /// </summary>
    /// <param name="Cmp_Item"></param>
    /// <param name="arg2"></param>
    protected void OnInitPhotoViewItem(GameObject Cmp_Item, object arg2)
    {
        // All four sub-panels start hidden, and the URL then decides which appear: an empty URL
        // shows only the add control, and a non-empty one shows delete plus the photo with its
        // review label.
        Transform Comp_add = Cmp_Item.transform.Find("Comp_add");
        Transform Comp_delete = Cmp_Item.transform.Find("Comp_delete");
        Transform Comp_upload = Cmp_Item.transform.Find("Comp_upload");
        Transform Comp_photo = Cmp_Item.transform.Find("Comp_photo");
        Comp_add.SetActive(false);
        Comp_upload.SetActive(false);
        Comp_photo.SetActive(false);
        Comp_delete.SetActive(false);

        // A click on the whole item goes to OnLookPic. arg2 is stored as the listener parameter,
        // which OnLookPic and the other handlers cast back to UserPhoto.
        uEventListener Item = Cmp_Item.transform.GetOrAdd<uEventListener>();
        Item.Reset();
        Item.parameter = arg2;
        Item.PointerClicked += OnLookPic;

        // arg2 must be a UserPhoto; any other object makes photo null, and the URL check below
        // then throws.
        UserPhoto photo = arg2 as UserPhoto;
        if (string.IsNullOrEmpty(photo.URL))
        {
            uEventListener CompAddListener = Comp_add.transform.GetOrAdd<uEventListener>();
            Comp_add.SetActive(true);
            CompAddListener.parameter = arg2;
            CompAddListener.PointerClicked += OnClickAddPhotoItemHandler;
        }
        else
        {
            Comp_delete.SetActive(true);
            Comp_delete.GetOrAdd<uEventListener>().parameter = arg2;
            uEventListener CompDeleteListener = Comp_delete.transform.GetOrAdd<uEventListener>();
            CompDeleteListener.Reset();
            CompDeleteListener.PointerClicked += OnClickDeletePhotoItem;
            Comp_photo.SetActive(true);
            Transform Txt_State= Comp_photo.transform.Find("Txt_State");

            Comp_photo.GetOrAdd<HeadPicShow_C>().ShowXiangCe(Uid, photo.URL);
            // Approval hides the state label, Refused shows the localized failure text, and any
            // other state shows the localized pending text.
            if (photo.State == PhotoState.Approval)
            {
                Txt_State.SetActive(false);
            }
            else if (photo.State == PhotoState.Refused)
            {
                Txt_State.SetActive(true);
                Txt_State.SetText(L10N.Localize("审核失败"));
            }
            else
            {
                Txt_State.SetActive(true);
                Txt_State.SetText(L10N.Localize("审核中..."));
            }
           
        }
    }

    /// <summary>
    /// 查看图片
    /// </summary>
    void OnLookPic(PointerEventData obj)
    {
        // pointerPress is the item that got the click. Its parameter was set to a UserPhoto in
        // OnInitPhotoViewItem.
        UserPhoto itemData = (UserPhoto)obj.pointerPress.GetOrAdd<uEventListener>().parameter;
        // Empty slots such as the add-photo item are ignored, so only photos with a URL open
        // AlbumUI, at the clicked photo's index within the whole list.
        if (!string.IsNullOrEmpty(itemData.URL))
        {
            AlbumUI.ShowUI(UserPhotoLst, itemData.index);
        }
    }

    //添加头像
    void OnClickAddPhotoItemHandler(PointerEventData obj)
    {
        // Reads back the UserPhoto stored on the clicked add control. PhotoMenuUI's first callback
        // goes to OnAddPhotoByCamera and the second to OnAddPhotoByAlbum.
        UserPhoto photo = (UserPhoto)obj.pointerPress.GetOrAdd<uEventListener>().parameter;
        PhotoMenuUI.ShowUI(photo,
           (UserPhoto UserPhoto) =>
           {
               OnAddPhotoByCamera(UserPhoto);
           },
       (UserPhoto UserPhoto) =>
       {
           OnAddPhotoByAlbum(UserPhoto);
       });
    }

    void OnAddPhotoByCamera(UserPhoto photo)
    {
        // Once the upload returns a URL, an approved photo for that URL replaces the slot's index,
        // the dictionary is stored back as myPhotos, and the full set is sent with
        // RequestChangePictures. The strip is redrawn only when ChangePicturesAnswerAction calls
        // OnChangePictures.
        PhotoAlbumManager.RequestUploadPhotoByXiangJi((string url) =>
        {
            UserPhoto v = new UserPhoto(photo.index, PhotoState.Approval, url);
            Debug.LogError("url:"+url);
            UserPhotoLst[v.index] = v;//更新
            DataPool.Instance.myPhotos = UserPhotoLst;
            GameBackend.RequestChangePictures(DataPool.Instance.myPhotos);
        });
    }

    void OnAddPhotoByAlbum(UserPhoto photo)
    {
        // Same steps as OnAddPhotoByCamera, using the album upload request.
        PhotoAlbumManager.RequestUploadPhotoByXiangCe((string url) =>
        {
            UserPhoto v = new UserPhoto(photo.index, PhotoState.Approval, url);
            Debug.LogError("url:" + url);
            UserPhotoLst[v.index] = v;//更新
            DataPool.Instance.myPhotos = UserPhotoLst;
            GameBackend.RequestChangePictures(DataPool.Instance.myPhotos);
        });

    }

    /// <summary>
    /// 删除照片item,显示删除提示框
    /// </summary>
    void OnClickDeletePhotoItem(PointerEventData obj)
    {
        // The UserPhoto comes from the delete control's listener parameter. The delete request is
        // sent only after the user confirms, and nothing here changes the strip.
        UserPhoto itemData = obj.pointerPress.GetOrAdd<uEventListener>().parameter as UserPhoto;
        MessageBox.MsgBox(L10N.Localize("确定删除该图片吗？"), false, (bool isOk) =>
        {
            if (isOk)
            {
                PhotoAlbumManager.RequestDeletePhoto(itemData);
            }
        });

    }

    void OnChangePictures(protocol.v2.ChangePicturesAnswer obj)
    {
        // Rebuilds from DataPool.Instance.myPhotos and does not read the answer's contents.
        InitPhotoView(DataPool.Instance.myPhotos);
    }

    #endregion



    public static void ShowUI(bool canChangeInfo = false)
    {
        // Opens the window through GUIManager, and the delegate sets canChangeInfo on the created
        // script. The head picture handler depends on that flag having been set before
        // OnAddListener runs.
        CALVADOR.GUIManager.Instance.ShowChildUI<MyInformationUI>("MyInformationUI", delegate (MyInformationUI script)
        {
            script.canChangeInfo = canChangeInfo;
        });
    }
}
