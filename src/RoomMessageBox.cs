/*
 * Shows a short room notice with a title, body text, an optional player head picture and an icon
 * chosen by its type. The notice destroys itself three seconds after Awake. ShowUI fills the
 * fields in the load callback and InitUI reads them, so roomUI must be non-null by then.
 */
using UnityEngine;
using UnityEngine.UI;
using protocol.v2;
using CALVADOR;
public class RoomMessageBox : RoomTipUI
{
    Transform headPic;
    Transform title;
    Transform text;
    RoomUI roomUI;
    RoomMessageBoxShowType type;
    AtlasCollection atlas;
    int uid;
    Transform ExeImage;
    string titleStr;
    string content;
    float destroyTime = 3.0f;
    void Awake()
    {
        atlas = transform.GetOrAdd<AtlasCollection>();
        headPic = transform.Find("Image/Comp_ImgHeadPic/head");
        title = transform.Find("Image/Title");
        text = transform.Find("Image/Text");
        ExeImage = transform.Find("Image/ExeImage");
        // destroyTime is read only here, so changing it after Awake has no effect on this notice.
        Destroy(gameObject, destroyTime);
    }
    protected override void InitUI()
    {
        base.InitUI();
        // uid defaults to 0. The head picture is drawn only when that uid has a seat in
        // uidAndSeatNumDic; otherwise the head node keeps whatever it already shows.
        if (roomUI.uidAndSeatNumDic.ContainsKey(uid))
        {
            var info = roomUI.remotePlayerInfoList[uid];
            headPic.GetOrAdd<HeadPicShow_C>().ShowHeadPic(info);
        }
        text.SetText(content);
        title.SetText(titleStr);
        // Death, Polic and PingAnYe each pick an atlas sprite; any other type hides the icon.
        switch (type)
        {

            case RoomMessageBoxShowType.Death:
                atlas.ChangeSprite(ExeImage.GetOrAdd<Image>(), "ticket");
                break;
            case RoomMessageBoxShowType.Polic:
                atlas.ChangeSprite(ExeImage.GetOrAdd<Image>(), "jinghui");
                break;
            case RoomMessageBoxShowType.PingAnYe:
                atlas.ChangeSprite(ExeImage.GetOrAdd<Image>(), "pinganye");
                break;
            default:
                ExeImage.SetActive(false);
                break;
        }
    }
    public static void ShowUI(RoomUI room, string title, string content, RoomMessageBoxShowType type, int uid = 0)
    {
        GUIManager.Instance.ShowChildUI<RoomMessageBox>("RoomMessageBox", (RoomMessageBox script) =>
        {
            script.titleStr = title;
            script.roomUI = room;
            script.uid = uid;
            script.content = content;
            script.type = type;
        });
    }
}
