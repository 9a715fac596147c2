/*
 * Base for windows that show another player's profile: Awake caches child transforms, and InitUI
 * calls the virtual SetUI. Subclasses override SetUI, PhotoAlbumInit, OnShowBigHeadPic and Uid to
 * fill in a particular player. The base wires only the close button and the head picture click.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleInformationUI : UIBase
{
    protected Transform headPic;
    protected Transform fName;
    protected Transform lineState;
    protected Transform level;
    protected Transform deleteFriendBtn;
    protected Transform AddFriendBtn;
    protected Transform closeBtn;

    protected Transform WinningProbability;
    protected Transform Cmp_Item;
    protected Transform RecordItem;
    protected Transform HeadPhotos;
    protected AtlasCollection atlas;

    protected Transform Age;
    protected Transform Record;

    protected Transform Sex;

    public int maxNumber;
    /// <summary>
    /// Virtual so a subclass can return its own uid; isMyFriend reads it through this property.
    /// </summary>
    public virtual int Uid { get; private set; }
    public bool isMyFriend { get { var friend = DataPool.Instance.friendList.Find(it=>it.uid == Uid);return friend!=null;  } }

    protected void Awake()
    {
        headPic = transform.Find("HeadImage/HeadPicShow_C");
        fName = transform.Find("NameAndLevel/Name");
        level = transform.Find("NameAndLevel/Level");
        lineState = transform.Find("LineState");
        deleteFriendBtn = transform.Find("Buttons/DeleteFriendBtn");
        AddFriendBtn = transform.Find("Buttons/AddFriendBtn");
        closeBtn = transform.Find("CloseBtn");
        RecordItem = transform.Find("RecordItem");
        Record = transform.Find("Record");
        WinningProbability = transform.Find("WinningProbability");
        Cmp_Item = transform.Find("Cmp_Item");
        HeadPhotos = transform.Find("HeadPhotos");

        // Sex is found under the name transform, so fName must be cached before this line.
        Sex = fName.Find("Sex");

        Age = transform.Find("Comp_Age/Age");
        
        atlas = transform.GetOrAdd<AtlasCollection>();
    }

    protected override void InitUI()
    {
        base.InitUI();
        // SetUI is virtual and empty here, so nothing is filled unless a subclass overrides it.
        SetUI();
    }


    protected virtual void SetUI()
    {
        
    }

   

    /// <summary>
    /// Reuses the Grid child at index or clones RecordItem into Grid, then sets the icon: "5tubiao"
    /// for index 0 and "5tubiao" plus the number otherwise, e.g. "5tubiao2". Clones are appended,
    /// so indices must be requested in order.
    /// </summary>
    protected Transform GetOrAddItem(int index)
    {
        Transform item = null;
        if (Record.Find("Grid").childCount <= index)
        {
            item = StaticFuntion.CreatePrefab(RecordItem.gameObject, Record.Find("Grid")).transform;;
        }
        else
        {
            item = Record.Find("Grid").GetChild(index);
        }
        atlas.ChangeSprite(item.Find("Image").GetOrAdd<Image>(), "5tubiao"+(index <= 0?string.Empty:index.ToString())) ;
        return item;
    }

    protected void SetRecordItem(Transform item, string win, string lose)
    {
        item.Find("Lbl_Win").SetText(  "胜 " + win);
        item.Find("Lbl_Lose").SetText( "负 " + lose);
    }

    protected virtual void PhotoAlbumInit()
    {

    }
    void OnCloseUI()
    {
        // Closing destroys the whole window object.
        Destroy(gameObject);
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        closeBtn.GetOrAdd<Button>().onClick.AddListener(OnCloseUI);
        // The head picture click goes to the virtual OnShowBigHeadPic, which is empty here.
        headPic.GetOrAdd<Button>().onClick.AddListener(OnShowBigHeadPic);
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        closeBtn.GetOrAdd<Button>().onClick.RemoveListener(OnCloseUI);
        headPic.GetOrAdd<Button>().onClick.RemoveListener(OnShowBigHeadPic);
    }

    protected virtual void OnShowBigHeadPic()
    { }
}
