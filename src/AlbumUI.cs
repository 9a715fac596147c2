/*
 * Shows a set of user photos as swipeable full-width pages and closes when any page is tapped.
 * ShowUI stores the photos and a starting page, and InitUI then builds one page per photo in
 * ascending key order. Each page loads its image from the photo URL and resizes it to the page
 * width once loading succeeds. Only the page currently shown has its FingerToZoomInOn enabled;
 * OnOnPageChanged moves that flag whenever ScrollPage reports a new page.
 */
using System.Collections.Generic;
using UnityEngine;
using CALVADOR;

public class AlbumUI : UIBase
{
    /// <summary>
    /// Set by ShowUI; iterating the SortedDictionary yields photos in ascending key order, so page
    /// order follows the keys and not insertion order.
    /// </summary>
    SortedDictionary<int, UserPhoto> UserPhotoLst;
    /// <summary>
    /// Zero-based page to open on; it indexes items, so it must be between 0 and the photo count
    /// minus one, or items[index] throws.
    /// </summary>
    int index;
    Transform Item;
    Transform layout;
    Transform ScrollView;
    Transform currentItem;
    /// <summary>
    /// Created pages in the same order as UserPhotoLst, so a page index from ScrollPage maps
    /// straight to an entry here.
    /// </summary>
    List<Transform> items = new List<Transform>();

    void Awake()
    {
        Item = transform.Find("Item");
        // Gives the template a flexible width equal to Screen.width before it is cloned, so each
        // copied page stretches to fill the screen inside the layout.
        Item.GetOrAdd<UnityEngine.UI.LayoutElement>().flexibleWidth = Screen.width;
        layout = transform.Find("Scroll View/Content");
        ScrollView = transform.Find("Scroll View");
    }

    protected override void InitUI()
    {
        base.InitUI();
        InitAlbumUI();
    }

    void InitAlbumUI()
    {
        foreach (var item in UserPhotoLst)
        {
            GameObject item_ = StaticFuntion.CreatePrefab(Item.gameObject, layout);
            item_.GetOrAdd<uEventListener>().Reset().PointerClicked += OnClose;
            item_.GetOrAdd<FingerToZoomInOn>().OperatorAction += OnOperator;
            // Zoom starts off on every page; SetEnableFingerToZoomInOn turns it on only for the
            // visible one.
            item_.GetOrAdd<FingerToZoomInOn>().enabled = false;
            items.Add(item_.transform);

            SetAlbum(item_.transform, item.Value);
        }
        // Runs after the loop so ScrollPage starts on a page that already exists; an empty
        // UserPhotoLst leaves items empty and the next line throws.
        ScrollView.GetOrAdd<ScrollPage>().InitPage(index);
        SetEnableFingerToZoomInOn(index);
        ScrollView.GetOrAdd<ScrollPage>().OnPageChanged = OnOnPageChanged;
    }

    private void OnOnPageChanged(int count, int index)
    {
        SetEnableFingerToZoomInOn(index);
    }

    void SetEnableFingerToZoomInOn(int index)
    {
        // Turns off the previous page first, so at most one page has zoom enabled at a time.
        if(currentItem)
        {
             currentItem.GetOrAdd<FingerToZoomInOn>().enabled = false;
        }
        currentItem = items[index];
        if (currentItem)
        {
            currentItem.GetOrAdd<FingerToZoomInOn>().enabled = true;
        }
    }

    void OnOperator(bool obj)
    {
        // While the zoom component reports true the content Image stops taking raycasts, and it
        // takes them again when it reports false.
        layout.GetOrAdd<UnityEngine.UI.Image>().raycastTarget = !obj;
    }

    void OnClose(UnityEngine.EventSystems.PointerEventData obj)
    {
        Destroy(this.gameObject);
    }
    void SetAlbum(Transform HeadPic, UserPhoto photo)
    {
        HeadPic.GetOrAdd<HeadPicShow_C>().ShowHeadPic(0, photo.URL, (bool isSuccess) =>
        {
            if (isSuccess)
            {
                SetHeadPicSize(HeadPic);
            }
        });
    }

    void SetHeadPicSize(Transform HeadPic)
    {
        HeadPic.GetOrAdd<HeadPicShow_C>().uiImage.SetNativeSize();
        Vector2 uiSize = HeadPic.GetOrAdd<HeadPicShow_C>().uiImage.GetComponent<RectTransform>().rect.size;
        Vector2 sizeDelta = HeadPic.GetOrAdd<RectTransform>().rect.size;
        // Scales the image to the page width and keeps its aspect ratio, e.g. a native 400x800
        // image in a 600-wide page gets sizeDelta 600x1200.
        sizeDelta.y = uiSize.y * (sizeDelta.x / uiSize.x);
        HeadPic.GetOrAdd<HeadPicShow_C>().uiImage.GetComponent<RectTransform>().sizeDelta = sizeDelta;
    }

    public static void ShowUI(SortedDictionary<int, UserPhoto> UserPhotoLst, int index)
    {   
        GUIManager.Instance.ShowChildUI<AlbumUI>("AlbumUI", (AlbumUI script)=>{
            // InitAlbumUI reads both fields, so they have to be assigned here before InitUI runs.
            script.UserPhotoLst = UserPhotoLst;
            script.index = index;
        });
    }
}
