/*
 * Shows a short tip with a player's head picture. For a YuYanJiaYanRen answer it also shows a seat
 * number, a good-or-wolf verdict and a matching sprite. ShowUI hands the player info, seat number
 * and answer to GUIManager's callback, which stores them in fields, and InitUI reads info and
 * result from those fields. Awake schedules the object's destruction after destroyTime seconds,
 * whichever branch runs.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;

/// <summary>
/// 主要用来提示一些信息
/// </summary>
public class ExecAnswerUI : RoomTipUI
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
    /// 玩家信息
    /// </summary>
    private protocol.v2.RemotePlayerInfo info;
    /// <summary>
    /// 操作类型
    /// </summary>
    private PlayerExecType type;
    private int number;
    /// <summary>
    /// Lifetime in seconds. It is read once in Awake, so changing it after Awake does not move the
    /// destroy that is already scheduled.
    /// </summary>
    private float destroyTime = 3f;
    private protocol.v2.PlayerExecAnswer result;
    private Transform exeImage;
    private AtlasCollection atlas;

    private void Awake()
    {
        atlas = transform.GetOrAdd<AtlasCollection>();
        headPic = transform.Find("Image/Comp_ImgHeadPic/head");
        title = transform.Find("Image/Title");
        text = transform.Find("Image/Text");
        exeImage = transform.Find("Image/ExeImage");
        Object.Destroy(gameObject,destroyTime);
    }

    protected override void InitUI()
    {
        base.InitUI();
        headPic.GetOrAdd<HeadPicShow_C>().ShowHeadPic(info);
        if(result.type == (int)PlayerExecType.LangRenShaRen)
        {
           
        }
        else if(result.type == (int)PlayerExecType.DangXuanJingZhang)
        {
           
        }
        else if(result.type == (int)PlayerExecType.YuYanJiaYanRen)//验人
        {
            exeImage.SetActive(true);
            GameAudioPlayer.PlayTrigger();
            // ender is split on colons, and a second part equal to 1 means a good player: "7:1"
            // gives human true and "7:0" gives the wolf verdict. A value with no colon makes
            // parts[1] throw.
            string[] parts = result.ender.Split(':');
            bool human = (int.Parse(parts[1]) == 1);
            title.SetText(L10N.Localize("验人信息"));
            // The seat in the sentence comes from the caller's number, not from anything in ender.
            text.SetText(string.Format(L10N.Localize("{0}号玩家是{1}"), number, human ? L10N.Localize("好人") : L10N.Localize("狼人")));
            if (human)
            {
                atlas.ChangeSprite(exeImage.GetOrAdd<Image>(), "16haoren");
            }
            else
            {
                atlas.ChangeSprite(exeImage.GetOrAdd<Image>(), "16langren");
            }
        }
    }

    public static void ShowUI(protocol.v2.RemotePlayerInfo info,int number,protocol.v2.PlayerExecAnswer answer)
    {
		GUIManager.Instance.ShowChildUI<ExecAnswerUI>("ExecUI", script => {
			script.info = info;
			script.number = number;
			script.result = answer;
		});
    }
}
