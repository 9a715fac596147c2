/*
 * Plays OpenSoundClipPath when this object is enabled and CloseSoundClipPath when it is disabled,
 * if CanPlay allows its AudioType.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlaySound : MonoBehaviour
{
    [HideInInspector]
    public string OpenSoundClipPath;

    [HideInInspector]
    public string CloseSoundClipPath;
    public AudioType type;

    public void OnEnable()
    {
        PlaySound(OpenSoundClipPath);
    }
    public void OnDisable()
    {
        PlaySound(CloseSoundClipPath);
    }

    private void PlaySound(string SoundClipPath)
    {
        if (AudioManager.CanPlay(type))
        {
            // An empty path plays nothing, since there is no default here.
            if (!string.IsNullOrEmpty(SoundClipPath))
            {
                AudioManager.Play(SoundClipPath, true);
            }
        }
    }
}
