/*
 * Small menu that offers to add a photo from the camera or from the album, or to cancel. ShowUI
 * passes in a UserPhoto and two callbacks; pressing the camera or album button calls the matching
 * callback with that same UserPhoto, and then the menu destroys itself. Cancel, or a click on the
 * menu's own background, closes it with no callback.
 */
using System;
using UnityEngine;
using CALVADOR;

public class PhotoMenuUI : UIBase
{
    /// <summary>
    /// 摄像机添加图片回调
    /// </summary>
    public Action<UserPhoto> AddPhotoByCameraAction;
    /// <summary>
    /// 相册添加图片回调
    /// </summary>
    public Action<UserPhoto> AddPhotoByAlbumAction;
 
    Transform Btn_Camera;
    Transform Btn_AlbumAction;
    Transform Btn_Cancle;
    UserPhoto userPhoto;

    void Awake()
    {
        Btn_Camera = transform.Find("VerticalLayout/Comp_Btn/Btn_Camera");
        Btn_AlbumAction = transform.Find("VerticalLayout/Comp_Btn/Btn_AlbumAction");
        Btn_Cancle = transform.Find("VerticalLayout/Btn_Cancle");
    }

    void OnBtn_CancleClick()
    {
        Destroy(this.gameObject);
    }

    void OnBtn_AlbumActionClick()
    {
        // The callback runs before Destroy, so a handler can still read the menu during the call.
        if(AddPhotoByAlbumAction != null)
        {
            AddPhotoByAlbumAction(userPhoto);
        }

        Destroy(this.gameObject);
    }
    void OnBtn_CameraClick()
    {
        if (AddPhotoByCameraAction != null)
        {
            AddPhotoByCameraAction(userPhoto);
        }

        Destroy(this.gameObject);
    }
    void OnClose(UnityEngine.EventSystems.PointerEventData obj)
    {
        Destroy(this.gameObject);
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        Btn_Camera.GetOrAdd<UnityEngine.UI.Button>().onClick.AddListener(OnBtn_CameraClick);
        Btn_AlbumAction.GetOrAdd<UnityEngine.UI.Button>().onClick.AddListener(OnBtn_AlbumActionClick);
        Btn_Cancle.GetOrAdd<UnityEngine.UI.Button>().onClick.AddListener(OnBtn_CancleClick);
        // Listener on the root, so a click on the backdrop outside the buttons closes the menu
        // like Cancel.
        transform.GetOrAdd<uEventListener>().PointerClicked += OnClose;
    }
    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        Btn_Camera.GetOrAdd<UnityEngine.UI.Button>().onClick.RemoveListener(OnBtn_CameraClick);
        Btn_AlbumAction.GetOrAdd<UnityEngine.UI.Button>().onClick.RemoveListener(OnBtn_AlbumActionClick);
        Btn_Cancle.GetOrAdd<UnityEngine.UI.Button>().onClick.RemoveListener(OnBtn_CancleClick);
        transform.GetOrAdd<uEventListener>().PointerClicked -= OnClose;
    }

    protected override void InitUI()
    {
        base.InitUI();

    }
    public static void ShowUI(UserPhoto userPhoto, Action<UserPhoto> AddPhotoByCameraAction, Action<UserPhoto> AddPhotoByAlbumAction)
    {
        GUIManager.Instance.ShowChildUI<PhotoMenuUI>("PhotoMenuUI", (PhotoMenuUI script)=>{
            script.AddPhotoByAlbumAction = AddPhotoByAlbumAction;
            script.AddPhotoByCameraAction = AddPhotoByCameraAction;
            // The photo is only passed back through the callbacks; the menu itself does not read
            // it.
            script.userPhoto = userPhoto;
        });
    }
}
