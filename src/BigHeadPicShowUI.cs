/*
 * Opens one picture from a URL in a full-screen view and closes it on any click. ShowUI stores the
 * URL, and InitUI then asks HeadPicShow_C to load it. Only when the load succeeds does the image
 * become draggable and get resized to the width of the HeadPic container.
 */
using UnityEngine;
using CALVADOR;

public class BigHeadPicShowUI : UIBase
{
    Transform HeadPic;
    string url;
    void Awake()
    {
        HeadPic = transform.Find("HeadPic");
    }

    protected override void InitUI()
    {
        base.InitUI();
        HeadPic.GetOrAdd<HeadPicShow_C>().ShowHeadPic(0, url, (bool isSuccess) =>
        {
            if (isSuccess)
            {
                // Added only after a successful load, so a picture that failed to load cannot be
                // dragged.
                HeadPic.GetOrAdd<HeadPicShow_C>().uiImage.transform.GetOrAdd<uTools.uDragObject>();
                SetHeadPicSize();
            }
        });
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        // The click handler sits on the root object, so a click that reaches the panel rather than
        // a child that takes raycasts closes the view.
        transform.GetOrAdd<uEventListener>().PointerClicked += OnClose;
    }
    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        transform.GetOrAdd<uEventListener>().PointerClicked -= OnClose;
    }

    void OnClose(UnityEngine.EventSystems.PointerEventData obj)
    {
        Destroy(this.gameObject);
    }

    void SetHeadPicSize()
    {
        HeadPic.GetOrAdd<HeadPicShow_C>().uiImage.SetNativeSize();
        Vector2 uiSize = HeadPic.GetOrAdd<HeadPicShow_C>().uiImage.GetComponent<RectTransform>().rect.size;
        Vector2 sizeDelta = HeadPic.GetOrAdd<RectTransform>().rect.size;
        // Height follows the native aspect ratio at the container width, e.g. native 300x150 in a
        // 600-wide container gives sizeDelta 600x300.
        sizeDelta.y = uiSize.y * (sizeDelta.x / uiSize.x);
        HeadPic.GetOrAdd<HeadPicShow_C>().uiImage.GetComponent<RectTransform>().sizeDelta = sizeDelta;
    }

    public static void ShowUI(string url)
    {
        GUIManager.Instance.ShowChildUI<BigHeadPicShowUI>("BigHeadPicShowUI", (BigHeadPicShowUI script)=>{
            // InitUI reads url, so it must be set before InitUI runs.
            script.url = url;
        });
    }
}
