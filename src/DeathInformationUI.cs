/*
 * Announces player deaths in a tip panel that destroys itself three seconds after Awake. ShowUI
 * hands over the players' infos and seat numbers. InitUI clones the head picture template into the
 * list once per player and picks a death message from the number of entries.
 */
using UnityEngine;
using UnityEngine.UI;
using protocol.v2;
using System.Collections.Generic;
using CALVADOR;

public class DeathInformationUI : RoomTipUI
{
    Transform Comp_ImgHeadPic;
    Transform List;
    Transform Text;

    void Awake()
    {
        Destroy(gameObject, 3.0f);
        Text = transform.Find("Text");
        Comp_ImgHeadPic = transform.Find("Comp_ImgHeadPic");
        List = transform.Find("List");
    }
    List<RemotePlayerInfo> playerInfos = new List<RemotePlayerInfo>();
    List<int> numbers = new List<int>();

    protected override void InitUI()
    {
        base.InitUI();
        foreach (var infor in playerInfos)
        {
            var go = StaticFuntion.CreatePrefabSetZero(Comp_ImgHeadPic.gameObject, List);
            go.SetActive(true);
            go.GetOrAdd<HeadPicShow_C>().ShowHeadPic(infor);
        }

        // At most two seat numbers reach the text; with numbers [3, 7, 9] the message is built
        // from 3 and 7 only.
        if (numbers.Count > 1)
        {
            Text.SetText(string.Format(L10N.Localize("{0}、{1}号玩家死亡"), numbers[0], numbers[1]));
        }
        else if (numbers.Count == 1)
        {
            Text.SetText(string.Format(L10N.Localize("{0}号玩家死亡"), numbers[0]));
        }
        else
        {
            // With no numbers, one blank head picture is still added beside the no-death message.
            var go = StaticFuntion.CreatePrefabSetZero(Comp_ImgHeadPic.gameObject, List);
            go.SetActive(true);
            Text.SetText(L10N.Localize("无人死亡"));
        }
    }

    public static void ShowUI(List<RemotePlayerInfo> playerInfos, List<int> numbers)
    {
        GUIManager.Instance.ShowChildUI<DeathInformationUI>("DeathInformationUI", (DeathInformationUI script) =>
        {
            script.playerInfos = playerInfos;
            script.numbers = numbers;
        });
    }
}
