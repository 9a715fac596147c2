/*
 * Plays a click sound on this object. It hooks the Button's onClick when a Button is present;
 * otherwise it adds or reuses a uEventListener and hooks its PointerClicked. An empty
 * SoundClipPath falls back to the default path.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIClickPlaySound : MonoBehaviour
{
    private string defaultSoundClipPath = "Sounds/Audio/UI/ClickBackButton";
    [HideInInspector]
    public string SoundClipPath;
    public AudioType type;

    public void Awake()
    {
        Button button = gameObject.GetComponent<Button>();
        if(button!=null)
        {
            button.onClick.AddListener(PlaySound);
        }
        else
        {
            uEventListener ue = gameObject.GetComponent<uEventListener>();
            if (ue == null)
            {
                ue = gameObject.AddComponent<uEventListener>();
            }
            ue.PointerClicked += UEventPlaySound;
        }
    }
    void UEventPlaySound(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (AudioManager.CanPlay(type))
        {
            PlaySound();
        }
    }
    void PlaySound()
    {
        if (AudioManager.CanPlay(type))
        {
            if (!string.IsNullOrEmpty(SoundClipPath))
            {
                // Passing delay true means AudioManager destroys the sound object one second after
                // the clip's length has elapsed.
                AudioManager.Play(SoundClipPath, true);
            }
            else
            {
                AudioManager.Play(defaultSoundClipPath, true);
            }
        }
    }
}
