using System.Collections;
using UnityEngine;

/// <summary>
/// 主要是处理Unity的声音播放
/// </summary>
public class AudioManager : MonoBehaviour {
    /// <summary>
    /// Lazily created single instance. GetInstance creates it on first use and returns the same one
    /// afterwards.
    /// </summary>
    private static AudioManager mThis;
    /// <summary>
    /// 统一控制音量大小
    /// </summary>
    public static float mAudioVolume = 0.6f;

    // Use this for initialization
    private void Awake () {
    }
    /// <summary>
    /// The holder object is not kept across scene loads. Once a load destroys it, Unity's null
    /// check reports it as null and a new holder is made on the next call.
    /// </summary>
    public static AudioManager GetInstance()
    {
        if (mThis == null)
        {
            GameObject gb = new GameObject("AudioManager");
            mThis = gb.AddComponent<AudioManager>();
        }
        return mThis;
    }
    /// <summary>
    /// These overloads default volume and pitch to 1.
    /// </summary>
    public AudioSource Play(AudioClip clip, Transform emitter)
    {
        return Play(clip, emitter, 1, 1);
    }
    public AudioSource Play(AudioClip clip, Transform emitter, float volume)
    {
        return Play(clip, emitter, volume, 1);
    }
    /// <summary>
    /// 这个是物件2D点播放
    /// </summary>
    /// <param name="clip">音频剪辑</param>
    /// <param name="emitter">播放源</param>
    /// <param name="volume">音量大小</param>
    /// <param name="pitch"></param>
    /// <returns></returns>
    public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch)
    {
        // A global volume of exactly zero skips playback and returns null, so callers must check
        // the result. The player object is parented to the emitter, so destroying the emitter
        // early cuts the sound off.
        if (mAudioVolume == 0)
        {
            return null;
        }
        //创建一个新的游戏物体
        GameObject go = new GameObject("Audio: " + clip.name);
        //将刚创建的游戏物体的位置设置为和播放者位置相同
        go.transform.position = emitter.position;
        //将刚创建的游戏物体的父物体设置为播放者(这样就是挂载到了这个物体下)
        go.transform.parent = emitter;
        //为播放音频的物体添加 AudioSource
        AudioSource source = go.AddComponent<AudioSource>();
        //设置音源 去播放 这个指定的音频剪辑 
        source.clip = clip;
        //设置音量
        source.volume = volume;
        //设置源为2D音
        source.spatialBlend = 0;
        //设置声音振幅
        source.pitch = pitch;
        //播放音频
        source.Play();
        //销毁播放器物体
        Destroy(go, clip.length / pitch);
        return source;
    }
    /// <summary>
    /// 给Effect传值时用的方法
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="delay"></param>
    public void Play(AudioClip clip, bool delay = false)
    {
        // At zero global volume nothing is created.
        if (mAudioVolume == 0)
        {
            return;
        }
        //创建一个新的游戏物体
        GameObject go = new GameObject("Audio: " + clip.name);
        //为播放音频的物体添加 AudioSource
        AudioSource source = go.AddComponent<AudioSource>();
        //设置音源 去播放 这个指定的音频剪辑 
        source.clip = clip;
        //设置音量
        source.volume = mAudioVolume;
        //设置源为2D音
        source.spatialBlend = 0;
        //播放音频
        source.Play();
        //销毁播放器物体
        if (delay)
        {
            // With delay the object outlives the clip by one extra second. For example, a 2.5 s
            // clip is removed after 3.5 s.
            CoroutineManager.Add(DestroySound(go, clip.length));
        }
        else
        {
            // Without delay the object is removed once the clip length has passed.
            Destroy(go, clip.length);
        }
    }

    private IEnumerator DestroySound(GameObject go, float time) {
        // This fixed one-second wait comes before the clip-length timer starts.
        yield return new WaitForSeconds(1);
        Destroy(go, time);
    }


   
    /// <summary>
    /// 通过GameObject方式播放音效
    /// </summary>
    /// <param name="clip">音频剪辑</param>
    /// <returns>GameObject</returns>
    public GameObject PlayObj(AudioClip clip)
    {
        // Returns null at zero global volume. The returned object destroys itself after the clip
        // length, so a held reference later compares equal to null.
        if (mAudioVolume == 0)
        {
            return null;
        }
        //创建一个新的游戏物体
        GameObject go = new GameObject("Audio: " + clip.name);
        //为播放音频的物体添加 AudioSource
        AudioSource source = go.AddComponent<AudioSource>();
        //设置音源 去播放 这个指定的音频剪辑 
        source.clip = clip;
        //设置音量
        source.volume = mAudioVolume;
        //设置源为2D音
        source.spatialBlend = 0;
        //播放音频
        source.Play();
        //销毁播放器物体
        Destroy(go, clip.length);
        return go;
    }
    public AudioSource Play(AudioClip clip, Vector3 point)
    {
        // Uses the global volume as the volume argument.
        return Play(clip, point, mAudioVolume, 1f);
    }
    public AudioSource Play(AudioClip clip, Vector3 point, float volume)
    {
        return Play(clip, point, volume, 1);
    }
    /// <summary>
    /// 这个是物件2D点播放
    /// </summary>
    /// <param name="clip">音频剪辑</param>
    /// <param name="point">播放位置</param>
    /// <param name="volume">音量大小</param>
    /// <param name="pitch"></param>
    /// <returns></returns>
    public AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch)
    {
        if (mAudioVolume == 0)
        {
            return null;
        }
        //创建一个新的游戏物体
        GameObject go = new GameObject("Audio: " + clip.name);
        //将刚创建的游戏物体的位置设置为和播放者位置相同
        go.transform.position = point;
        // Kept across scene loads, so the sound finishes even if the scene changes. With
        // spatialBlend 0 the position has no audible effect.
        DontDestroyOnLoad(go);
        //为播放音频的物体添加 AudioSource
        AudioSource source = go.AddComponent<AudioSource>();
        //设置音源 去播放 这个指定的音频剪辑 
        source.clip = clip;
        //设置音量
        source.volume = volume;
        //设置源为2D音
        source.spatialBlend = 0;
        //设置声音振幅
        source.pitch = pitch;
        //播放音频
        source.Play();
        //销毁播放器物体
        Destroy(go, clip.length / pitch);
        return source;
    }


    /// <summary>
    /// 循环播放音效
    /// </summary>
    /// <param name="audioUrl">音频路径</param>
    /// <returns>GameObject</returns>
    public static GameObject PlayCycle(string audioUrl) {
        // A null or empty path returns null without loading anything.
        if (string.IsNullOrEmpty(audioUrl))
        {
            return null;
        }

        // Path is relative to a Resources folder, without extension. A missing clip gives null.
        AudioClip clip = Resources.Load<AudioClip>(audioUrl);
        if (clip)
            return PlayCycle(clip);
        else
            return null;
    }

    /// <summary>
    /// 循环播放音效
    /// </summary>
    /// <param name="clip"></param>
    /// <returns>GameObject</returns>
    public static GameObject PlayCycle(AudioClip clip)
    {
        //创建一个新的游戏物体
        GameObject go = new GameObject(clip.name);
        // Unlike the one-shot methods, this does not check for zero global volume. The loop
        // survives scene loads and never ends by itself, so only StopCycle or another Destroy
        // removes it.
        DontDestroyOnLoad(go);
     
        //为播放音频的物体添加 AudioSource
        AudioSource source = go.AddComponent<AudioSource>();

        //循环播放
        source.loop = true;
        //设置音源 去播放 这个指定的音频剪辑 
        source.clip = clip;
        //设置音量
        source.volume = mAudioVolume;
        //播放音频
        source.Play();      
        return go;
    }

    /// <summary>
    /// 使循环播放音效停止
    /// </summary>
    /// <param name="go">停止循环播放音效对象</param>
    public static void StopCycle(GameObject go)
    {
        //销毁播放器物体
        if (go != null)
        {
            // Destroy takes effect at the end of the current frame.
            Destroy(go);
        }
    }

    /// <summary>
    /// Plays through the instance at the origin. Position does not matter for a 2D source.
    /// </summary>
    public static void Play(string audioUrl) {
        if (string.IsNullOrEmpty(audioUrl))
        {
            return;
        }

        AudioClip clip = Resources.Load<AudioClip>(audioUrl);
        if (clip)
            GetInstance().Play(clip, Vector3.zero);
    }

    public static void Play(string audioUrl,bool delay) {
        if(string.IsNullOrEmpty(audioUrl)) {
            return;
        }

        AudioClip clip = Resources.Load<AudioClip>(audioUrl);
        if(clip) {
            // Passes the delay flag on, so the player object lingers one extra second.
            GetInstance().Play(clip, delay);
        }
    }

    /// <summary>
    /// 判断是否可以播放声音
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool CanPlay(AudioType type)
    {
        // Normal, and any type not listed, is always allowed.
        switch (type)
        {
            case AudioType.OperationAudio:
                return SettingManager.IsOnOperationAudio;
            case AudioType.GameMusic:
                return SettingManager.IsOnGameMusic;
            case AudioType.Normal:
                return true;
        }
        return true;
    }
    /// <summary>
    /// 判断是否可以播放游戏声音
    /// </summary>
    /// <returns></returns>
    public static bool CanPlayGameAudio()
    {
        return CanPlay(AudioType.OperationAudio);
    }
    /// <summary>
    /// 判断是否可以播放背景音乐
    /// </summary>
    /// <returns></returns>
    public static bool CanPlayMusic()
    {
        return CanPlay(AudioType.GameMusic);
    }
}
