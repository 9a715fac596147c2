/*
 * Shows the sheriff-vote prompt. ShowUI opens it with the room, a lifetime in seconds and a flag,
 * and InitUI schedules the prompt's own destruction after that lifetime. The Vote button switches
 * the room's player taps so that each tap sends a vote request for the tapped uid. Abstaining or
 * the timer ends the prompt, and OnRemoveListener then detaches the vote handler from the room.
 */
using CALVADOR;
using UnityEngine;
using UnityEngine.UI;

public class VoteUI : RoomTipUI
{
    Transform StartVote;
    Transform Btn_Abstained;
    Transform Btn_Vote;

    int showTime;
    bool isCanVote;

    RoomUI roomUI;
    void Awake()
    {
        StartVote = transform.Find("StartVote");

        Btn_Abstained = transform.Find("Btn_Abstained");

        Btn_Vote = transform.Find("StartVote/Btn_Vote");
    }


    protected override void InitUI()
    {
        base.InitUI();
        // Unity counts this delay in seconds, so the prompt lives for showTime, which is set in
        // ShowUI's callback; with 0 it goes without delay.
        Destroy(gameObject, showTime);
    }
    void OnBtn_AbstainedClick()
    {
        roomUI.OnButtonClickEvent = null;
        Destroy(gameObject);
    }
    
    void OnBtn_VoteClick()
    {
        StartVote.SetActive(false);
        Btn_Abstained.SetActive(true);
        MessageBox.Prompt(L10N.Localize("请选择你认可的警长"), 3);
        // From here on, every player tap in the room sends another vote request until the handler
        // is cleared.
        roomUI.OnButtonClickEvent = OnChoosePlayer;
    }
    public void OnChoosePlayer(int uid)
    {
        GameBackend.PlayerExecRequest(PlayerExecType.JingZhangTouPiao, uid);
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        Btn_Abstained.GetOrAdd<Button>().onClick.AddListener(OnBtn_AbstainedClick);

        Btn_Vote.GetOrAdd<Button>().onClick.AddListener(OnBtn_VoteClick);
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        Btn_Abstained.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_AbstainedClick);

        Btn_Vote.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_VoteClick);
        // A prompt that goes by its timer stops the room's taps from sending sheriff votes too.
        if (roomUI.OnButtonClickEvent == (System.Action<int>)OnChoosePlayer)
        {
            roomUI.OnButtonClickEvent = null;
        }
    }

    public static void ShowUI(RoomUI roomUI, int time, bool isCanVote)
    {
        GUIManager.Instance.ShowChildUI<VoteUI>("VoteUI", delegate (VoteUI script)
        {
            script.roomUI = roomUI;
            script.showTime = time;
            script.isCanVote = isCanVote;
        });
    }
}
