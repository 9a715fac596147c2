/*
 * A room settings panel that mirrors three SettingManager flags into toggles and writes changes
 * back to SettingManager and PlayerPrefs. InitUI takes the parent's RoomUI and loads the toggle
 * states, and the toggle handlers then save each change. The exit button asks GameBackend to leave
 * the room unless the player is alive in a running game. Awake and every Update make the panel the
 * last sibling, so it draws above its siblings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingUI : UIBase
{
    /// <summary>
    /// Set from the parent in InitUI, so OnExitRoomBtn relies on InitUI having run first.
    /// </summary>
    public RoomUI roomUI;
    private Transform ExitRoomBtn;
    private Transform EmptyClick;
    private Transform Toggle_Audio;
    private Transform Toggle_BackgroundMusic;
    private Transform Toggle_HideIdentity;

    void Awake()
    {
        transform.SetAsLastSibling();
        ExitRoomBtn = transform.Find("ExitRoomBtn");
        EmptyClick = transform.Find("EmptyClick");
        Toggle_Audio = transform.Find("Toggles/Comp_Audio/Toggle_Audio");
        Toggle_BackgroundMusic = transform.Find("Toggles/Comp_Music/Toggle_BackgroundMusic");
        Toggle_HideIdentity = transform.Find("Toggles/Comp_HideIdentity/Toggle_HideIdentity");
    }

    public override void Update()
    {
        // Repeated each frame so that siblings added later are not drawn over the panel.
        transform.SetAsLastSibling();
    }

    protected override void InitUI()
    {
        base.InitUI();
        roomUI = transform.parent.GetOrAdd<RoomUI>();
        Toggle_Audio.GetOrAdd<Toggle>().isOn = SettingManager.IsOnOperationAudio;
        Toggle_BackgroundMusic.GetOrAdd<Toggle>().isOn = SettingManager.IsOnGameMusic;
        Toggle_HideIdentity.GetOrAdd<Toggle>().isOn = SettingManager.IsHideIdentity;
    }

    private void OnToggle_MusicValueChanged(bool isOn)
    {
        // The guard skips all writes when the new value already matches SettingManager.
        if (isOn != SettingManager.IsOnGameMusic)
        {
            SettingManager.IsOnGameMusic = isOn;
            if (isOn)
            {// isOn 播放
                // Stored inverted: 0 means music on and 1 means off.
                PlayerPrefs.SetInt("BGSoundOnOff", 0);
            }
            else
            {// isOff 关闭
                PlayerPrefs.SetInt("BGSoundOnOff", 1);
            }
        }
    }

    private void OnToggle_AudioValueChanged(bool isOn)
    {
        if (isOn != SettingManager.IsOnOperationAudio)
        {
            SettingManager.IsOnOperationAudio = isOn;
            if (isOn)
            {
                // Uses the same inverted scheme as music: 0 is on and 1 is off.
                PlayerPrefs.SetInt("SoundOnOff", 0);
            }
            else
            {
                PlayerPrefs.SetInt("SoundOnOff", 1);
            }
        }
    }

    public Action<bool> gameMusicChangeAction;
    public Action<bool> operationAudioChangeAction;
    public Action HideIdentityAction;
    private void OnToggle_HideIdentityValueChanged(bool isOn)
    {
        // Unlike the other two toggles, this one has no equality guard and stores 1 for on. It
        // then notifies HideIdentityAction if a subscriber exists.
        SettingManager.IsHideIdentity = isOn;
        if (isOn)
        {
            PlayerPrefs.SetInt("HideID", 1);
        }
        else
        {
            PlayerPrefs.SetInt("HideID", 0);
        }
        if (HideIdentityAction != null) HideIdentityAction();
    }

    private void OnEmptyClick()
    {
        // Only hides the panel, so it can be shown again later; it is not destroyed.
        gameObject.SetActive(false);
    }

    private void OnExitRoomBtn()
    {
        // Leaving is allowed when the player is dead, or when alive and mInGame is false. A player
        // who is alive and in a game gets a prompt instead.
        if (roomUI.IsSelfDied)
        {
            GameBackend.RequestExitRoom();
        }
        else
        {
            if (roomUI.mInGame)
            {
                MessageBox.Prompt(L10N.Localize("死亡后才可退出房间"), 3f);
            }
            else
            {
                GameBackend.RequestExitRoom();
            }
        }
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        ExitRoomBtn.GetOrAdd<Button>().onClick.AddListener(OnExitRoomBtn);
        EmptyClick.GetOrAdd<Button>().onClick.AddListener(OnEmptyClick);
        Toggle_Audio.GetOrAdd<Toggle>().onValueChanged.AddListener(OnToggle_AudioValueChanged);
        Toggle_BackgroundMusic.GetOrAdd<Toggle>().onValueChanged.AddListener(OnToggle_MusicValueChanged);
        Toggle_HideIdentity.GetOrAdd<Toggle>().onValueChanged.AddListener(OnToggle_HideIdentityValueChanged);
    }


    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        ExitRoomBtn.GetOrAdd<Button>().onClick.RemoveListener(OnExitRoomBtn);
        EmptyClick.GetOrAdd<Button>().onClick.RemoveListener(OnEmptyClick);
        Toggle_Audio.GetOrAdd<Toggle>().onValueChanged.RemoveListener(OnToggle_AudioValueChanged);
        Toggle_BackgroundMusic.GetOrAdd<Toggle>().onValueChanged.RemoveListener(OnToggle_MusicValueChanged);
        Toggle_HideIdentity.GetOrAdd<Toggle>().onValueChanged.RemoveListener(OnToggle_HideIdentityValueChanged);
    }
}
