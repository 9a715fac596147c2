/*
 * Hall settings dialog that ShowUI opens as a child UI through GUIManager. Awake finds the child
 * controls by name. InitUI, run from UIBase.Start, sets the labels and loads both toggles from
 * SettingManager before OnAddListener attaches the handlers. Each toggle change updates
 * SettingManager and writes an inverted flag to PlayerPrefs. Closing destroys the object, and
 * UIBase.OnDestroy then detaches every listener added here.
 */
using UnityEngine;
using UnityEngine.UI;
using CALVADOR;

/// <summary>
/// Hall settings: the sound and music switches, stored as the room's SettingUI stores them, and the
/// openers of the CD key and invite code dialogs.
/// </summary>
public class SystemSettingUI : UIBase
{
    Transform Toggle_Audio;
    Transform Toggle_BackgroundMusic;
    Transform Btn_CDKey;
    Transform Btn_YQKey;
    Transform Btn_Close;

    /// <summary>
    /// Awake runs before Start, so these fields are set by the time InitUI and OnAddListener use
    /// them; a child that isn't found leaves its field null.
    /// </summary>
    void Awake()
    {
        Toggle_Audio = transform.Find("Toggle_Audio");
        Toggle_BackgroundMusic = transform.Find("Toggle_BackgroundMusic");
        Btn_CDKey = transform.Find("Btn_CDKey");
        Btn_YQKey = transform.Find("Btn_YQKey");
        Btn_Close = transform.Find("Btn_Close");
    }

    protected override void InitUI()
    {
        base.InitUI();
        Toggle_Audio.Find("Label").SetText("音效");
        Toggle_BackgroundMusic.Find("Label").SetText("音乐");
        Btn_CDKey.Find("Text").SetText("兑换码");
        Btn_YQKey.Find("Text").SetText("邀请码");
        Btn_Close.Find("Text").SetText("关闭");
        // Setting isOn fires onValueChanged only when the value changes, and no handler is
        // attached yet, so loading the saved state never rewrites PlayerPrefs.
        Toggle_Audio.GetOrAdd<Toggle>().isOn = SettingManager.IsOnOperationAudio;
        Toggle_BackgroundMusic.GetOrAdd<Toggle>().isOn = SettingManager.IsOnGameMusic;
    }

    // 0 means on, 1 off, as DataPool reads them.
    void OnToggle_AudioValueChanged(bool isOn)
    {
        SettingManager.IsOnOperationAudio = isOn;
        // Example: switching sound on stores 0 under SoundOnOff, and switching it off stores 1.
        PlayerPrefs.SetInt("SoundOnOff", isOn ? 0 : 1);
    }

    void OnToggle_MusicValueChanged(bool isOn)
    {
        SettingManager.IsOnGameMusic = isOn;
        PlayerPrefs.SetInt("BGSoundOnOff", isOn ? 0 : 1);
    }

    void OnBtn_CloseClick()
    {
        // Destroying the object triggers UIBase.OnDestroy, which runs OnRemoveListener.
        Destroy(gameObject);
    }

    protected override void OnAddListener()
    {
        base.OnAddListener();
        Toggle_Audio.GetOrAdd<Toggle>().onValueChanged.AddListener(OnToggle_AudioValueChanged);
        Toggle_BackgroundMusic.GetOrAdd<Toggle>().onValueChanged.AddListener(OnToggle_MusicValueChanged);
        Btn_CDKey.GetOrAdd<Button>().onClick.AddListener(CDKeyUI.ShowUI);
        Btn_YQKey.GetOrAdd<Button>().onClick.AddListener(YQKeyUI.ShowUI);
        Btn_Close.GetOrAdd<Button>().onClick.AddListener(OnBtn_CloseClick);
    }

    protected override void OnRemoveListener()
    {
        base.OnRemoveListener();
        Toggle_Audio.GetOrAdd<Toggle>().onValueChanged.RemoveListener(OnToggle_AudioValueChanged);
        Toggle_BackgroundMusic.GetOrAdd<Toggle>().onValueChanged.RemoveListener(OnToggle_MusicValueChanged);
        Btn_CDKey.GetOrAdd<Button>().onClick.RemoveListener(CDKeyUI.ShowUI);
        Btn_YQKey.GetOrAdd<Button>().onClick.RemoveListener(YQKeyUI.ShowUI);
        Btn_Close.GetOrAdd<Button>().onClick.RemoveListener(OnBtn_CloseClick);
    }

    public static void ShowUI()
    {
        GUIManager.Instance.ShowChildUI<SystemSettingUI>("SystemSettingUI");
    }
}
