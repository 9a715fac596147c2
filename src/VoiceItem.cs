/*
 * Voice message row behaviour. SetChatVoiceItemData switches a chat row to its voice layout and
 * stores the message in the play button's listener. On click, PlayVoice shows the animated icon,
 * mutes game audio, marks the message read and asks ChatMode to play it. DelayOpenVolume undoes
 * the icon swap and the mute once playback reports back.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

using UnityEngine.EventSystems;
/// <summary>
/// 语音弹幕组件
/// </summary>
public class VoiceItem : MonoBehaviour
{
    /// <summary>
    /// The panel that bound this row, used for the prefix text and to find the channel's message
    /// list.
    /// </summary>
    ChatUIBase chatPanel;

    /// <summary>
    /// 设置语音聊天条目数据
    /// </summary>
    /// <param name="item"></param>
    /// <param name="chatInfo"></param>
    public void SetChatVoiceItemData(Transform item, ChatInformation chatInfo, ChatUIBase _chatPanel)
    {
        chatPanel = _chatPanel;

        //trumpet
        item.Find("Img_laba").SetActive(chatInfo.chatExpand.chatChannel == ChatChannel.WorldTrumpet);

        Transform voiceBtn = item.Find("chatItemVoice");
        voiceBtn.SetActive(true);
        item.Find("chatItemText").SetActive(false);

        string prefix = chatPanel.ChatVoicePrefix(chatInfo);
        voiceBtn.Find("Lbl_prefix").SetText(prefix);

        // The duration is shown with two apostrophes, so 5 becomes "5''".
        voiceBtn.Find("Lbl_prefix/VoiceButton/Text").SetText(chatInfo.voiceDuration.ToString() + "''");
        voiceBtn.Find("hongdian").SetActive(!chatInfo.isRead);

        uEventListener listen = voiceBtn.Find("Lbl_prefix/VoiceButton").GetOrAdd<uEventListener>();
        // PlayVoice reads this parameter back from the pressed button to know which message to
        // play.
        listen.parameter = chatInfo;
        listen.Reset().PointerClicked += PlayVoice;
        item.GetComponent<LayoutElement>().preferredHeight = voiceBtn.GetComponent<RectTransform>().sizeDelta.y;

    }

    void PlayVoice(PointerEventData data)
    {
        ChatInformation chatInfo = (ChatInformation)data.pointerPress.GetComponent<uEventListener>().parameter;

        GameObject ClickObj = data.pointerPress;

        Transform StaticYuyin = ClickObj.transform.Find("StaticYuyin").SetActive(false);
        Transform AnimatorYuyin = ClickObj.transform.Find("AnimatorYuyin").SetActive(true);

        // The red dot is on the voice row, two levels above the pressed VoiceButton.
        Transform hongdian = ClickObj.transform.parent.parent.Find("hongdian");

        // Game audio is muted while the voice plays. DelayOpenVolume restores it to 1 and resets
        // the icons once playback ends, whether it succeeded or failed.
        AudioListener.volume = 0;
        print("chatInfo.voiceDuration:" + chatInfo.voiceDuration);
        //未读消息清零
        if (hongdian.gameObject.activeSelf)
        {
            // The read flag is set on the entries with the same msgID in both the channel list and
            // allChatInfoList, so both views show the message as read.
            List<ChatInformation> chatList = chatPanel.GetChatListByChatChannel(chatInfo.chatExpand.chatChannel);
            ChatInformation info = chatList.Find((obj) => { return obj.msgID == chatInfo.msgID; });
            if (info != null)
                info.isRead = true;

            info = ChatMode.allChatInfoList.Find((obj) => { return obj.msgID == chatInfo.msgID; });
            if (info != null)
                info.isRead = true;

            hongdian.SetActive(false);
        }

        ChatMode.currentMode.PlayAudio(chatInfo, (success) =>
        {
            StartCoroutine(DelayOpenVolume(0, StaticYuyin, AnimatorYuyin));
        });

    }

    System.Collections.IEnumerator DelayOpenVolume(float time, Transform StaticYuyin, Transform AnimatorYuyin)
    {
        yield return new WaitForSeconds(time);
        // The icons are checked first because the row may have been destroyed during playback. The
        // volume is set to 1 whatever it was before playing.
        if (StaticYuyin)
            StaticYuyin.SetActive(true);
        if (AnimatorYuyin)
            AnimatorYuyin.transform.SetActive(false);
        AudioListener.volume = 1;
        ChatMode.currentMode.FinishPlayAudio();
    }

}
