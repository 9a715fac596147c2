using UnityEngine;

/// <summary>
/// 设置: the three switches, kept in PlayerPrefs under the keys SettingUI writes (BGSoundOnOff and SoundOnOff 0 = on, HideID 1 = hide).
/// </summary>
public static class SettingManager
{
    public static bool IsOnGameMusic
    {
        get { return PlayerPrefs.GetInt("BGSoundOnOff") == 0; }
        set
        {
            PlayerPrefs.SetInt("BGSoundOnOff", value ? 0 : 1);
            GameAudioPlayer.SetMusic(value);
        }
    }

    public static bool IsOnOperationAudio
    {
        get { return PlayerPrefs.GetInt("SoundOnOff") == 0; }
        set { PlayerPrefs.SetInt("SoundOnOff", value ? 0 : 1); }
    }

    public static bool IsHideIdentity
    {
        get { return PlayerPrefs.GetInt("HideID") == 1; }
        set { PlayerPrefs.SetInt("HideID", value ? 1 : 0); }
    }
}
