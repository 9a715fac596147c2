using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BackgroundMusicPlayer : MonoBehaviour
{
    public static BackgroundMusicPlayer player;
    AudioSource audioSource;

    void Awake()
    {
        // The first instance stays the static player; one in a scene loaded again goes at once.
        if (player != null)
        {
            Destroy(gameObject);
            return;
        }
        player = this;
        audioSource = gameObject.GetComponent<AudioSource>();
        // Survives scene loads.
        GameObject.DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayMusic(string SoundClipPath)
    {
        if (!string.IsNullOrEmpty(SoundClipPath))
        {
            AudioClip clip = Resources.Load<AudioClip>(SoundClipPath);
            if (clip)
            {
                audioSource.clip = clip;
                // Re-enabled here because OnTurnOff may have disabled the source, and a disabled
                // AudioSource does not play.
                audioSource.enabled = true;
                audioSource.Play();
            }
        }
    }

    public void PauseMusic()
    {
        // Pause keeps the position, while PlayMusic always restarts from the beginning.
        audioSource.Pause();
    }

    public void OnTurnOn()
    {
        audioSource.enabled = true;
    }

    public void OnTurnOff()
    {
        audioSource.enabled = false;
    }
}
