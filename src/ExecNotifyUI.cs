/*
 * Shows a three-second tip for a PlayerExecNotify, choosing title, text and image by notify.type.
 * For the DangXuanJingZhang and YiJiaoJingHui types it also writes DataPool.Instance.CheriffUID: a
 * nonzero uid is stored and zero clears it. ShowUI passes room, player info, seat number and
 * notify through GUIManager's callback, and InitUI reads them from the fields. A type that matches
 * no branch leaves the prefab's title, text and image as they are.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;

/// <summary>
/// 主要用来提示一些信息
/// </summary>
public class ExecNotifyUI : RoomTipUI
{
    /// <summary>
    /// 头像
    /// </summary>
    private Transform headPic;

    /// <summary>
    /// 标题信息
    /// </summary>
    private Transform title;
    private Transform text;
    /// <summary>
    /// In this class it is used only to turn notify.uid into a seat number for the LieRenDaiRen
    /// text.
    /// </summary>
    private RoomUI room;
    /// <summary>
    /// 玩家信息
    /// </summary>
    private protocol.v2.RemotePlayerInfo info;
    /// <summary>
    /// 操作类型
    /// </summary>
    private PlayerExecType type;
    /// <summary>
    /// Shown as the acting seat in the LieRenDaiRen and BaiChiShenFenXianShi texts, and as the
    /// appointed seat in the sheriff texts.
    /// </summary>
    private int number;
    private float destroyTime = 3f;
    private protocol.v2.PlayerExecNotify notify;
    private Transform exeImage;
    private AtlasCollection atlas;

    private void Awake()
    {
        headPic = transform.Find("Image/Comp_ImgHeadPic/head");
        title = transform.Find("Image/Title");
        text = transform.Find("Image/Text");
        exeImage = transform.Find("Image/ExeImage");
        atlas=transform.GetOrAdd<AtlasCollection>();
        Object.Destroy(gameObject, destroyTime);
    }

    protected override void InitUI()
    {
        base.InitUI();
		// info may be null, and then the head picture keeps whatever the prefab shows.
		if (info != null)
		{
			headPic.GetOrAdd<HeadPicShow_C>().ShowHeadPic(info);
		}
        if(notify.type == (int)PlayerExecType.LieRenDaiRen)//开枪带人
        {
            exeImage.SetActive(false);
            title.SetText(L10N.Localize("发动技能"));
            // The second seat is found in room.uidAndSeatNumDic by notify.uid. A uid missing from
            // that dictionary throws KeyNotFoundException.
            text.SetText(string.Format(L10N.Localize("{0}号玩家开枪带走{1}号"),number,room.uidAndSeatNumDic[notify.uid]));
        }
        else if(notify.type == (int)PlayerExecType.DangXuanJingZhang)//投票警长
        {
            // Only this election branch plays the sheriff sound; the YiJiaoJingHui branch sets the
            // same state silently.
            GameAudioPlayer.PlayGetPolice();
            title.SetText(L10N.Localize("委任状"));
            // A nonzero uid stores the new sheriff and shows the Polic badge. Zero clears
            // CheriffUID and shows the jinghui sprite instead.
            if(notify.uid!=0)
            {
                exeImage.SetActive(false);
                DataPool.Instance.CheriffUID = notify.uid;
                transform.Find("Image/Polic").SetActive(true);
                text.SetText(string.Format(L10N.Localize("{0}号玩家被任命为警长"),number));
            }
            else
            {
                exeImage.SetActive(true);
                DataPool.Instance.CheriffUID = 0;
                atlas.ChangeSprite(exeImage.GetOrAdd<Image>(),"jinghui");
                text.SetText(L10N.Localize("无人当选警长"));
            }
        }
        else if(notify.type == (int)PlayerExecType.YiJiaoJingHui)//撕掉警徽,移交警徽
        {
            title.SetText(L10N.Localize("委任状"));
            // A nonzero uid has the same effect as in the election branch. A zero uid gives the
            // torn-badge message with the same cleared CheriffUID.
            if(notify.uid!=0)
            {
                exeImage.SetActive(false);
                DataPool.Instance.CheriffUID = notify.uid;
                transform.Find("Image/Polic").SetActive(true);
                text.SetText(string.Format(L10N.Localize("{0}号玩家被任命为警长"),number));
            }
            else
            {
                Debug.Log("移交警徽2:撕掉警徽");
                 exeImage.SetActive(true);
                DataPool.Instance.CheriffUID = 0;
                 atlas.ChangeSprite(exeImage.GetOrAdd<Image>(),"jinghui");
                text.SetText(L10N.Localize("警徽已经撕毁\n无人当选警长"));
            }
        }
        else if(notify.type == (int)PlayerExecType.BaiChiShenFenXianShi)//翻牌白痴
        {
            exeImage.SetActive(false);
            title.SetText(L10N.Localize("发动技能"));
            text.SetText(string.Format(L10N.Localize("{0}号白痴被翻牌"),number));
        }
    }

    public static void ShowUI(RoomUI room,protocol.v2.RemotePlayerInfo info,int number, protocol.v2.PlayerExecNotify notify)
    {
		GUIManager.Instance.ShowChildUI<ExecNotifyUI>("ExecUI", script => {
			script.info = info;
			script.number = number;
			script.notify = notify;
			script.room = room;
		});
    }
}
