/*
 * Static helpers that turn game events into sound resource paths and play them through
 * AudioManager. One-shot effects use PlayAudio, which is gated by the game-audio setting.
 * Announcements use PlayQueueAudio, which appends clips to a shared list that a single coroutine
 * plays one after another. Looping tracks come from PlayCycleMusic and are held in static fields,
 * so a repeat request reuses the existing object instead of starting a second loop. SetMusic
 * switches the held lobby, vote and night loops on or off together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameAudioPlayer
{
    static GameObject dating;
    static GameObject countDownPlayer;
    static GameObject touPiao;
    static GameObject nightAudio;

    /// <summary>
    /// 暂停背景音乐
    /// </summary>
    public static void PauseBackgroundMusic()
    {
        // The lobby loop is destroyed rather than deactivated, so once destruction completes the
        // field tests false and the next PlayDating loads a fresh loop.
        if (dating) { GameObject.Destroy(dating); }
    }

    public static void PlayDating()
    {
        // An existing loop is reactivated only when music is enabled. A newly created loop starts
        // inactive when music is off.
        if (dating)
        {
            if (AudioManager.CanPlayMusic())
            {
                dating.SetActive(true);
            }
        }
        else
        {
            dating = PlayCycleMusic("Sounds/Audio/Room/大厅音乐1");
        }
    }

    public static void PlayCountDown(float destroyTime)
    {
        string path = "Sounds/Audio/Room/倒计时1";
        // Only one countdown exists at a time, so a call while one is running is ignored even if
        // its destroyTime differs.
        if (countDownPlayer)
        {
            return;
        }

        countDownPlayer = PlayCycleMusic(path);
        countDownPlayer.GetOrAdd<RoomProcessDestroyComp>();
        // A looping source never ends by itself, so the countdown is cut off by destroying its
        // object after destroyTime seconds.
        GameObject.Destroy(countDownPlayer, destroyTime);
    }

    public static void PlayTrigger()
    {
        string path = "Sounds/Audio/Room/验人音效、翻牌音效、确认身份音效";
        PlayAudio(path);
    }

    public static void PlayGameStart()
    {
        PlayQueueAudio("Sounds/Audio/Room/游戏开始1");
    }

    public static void PlayKnife()
    {
        string path = "Sounds/Audio/Room/刀人1";
        PlayAudio(path);
    }

    public static void PlayTuiShui()
    {
        string path = "Sounds/Audio/Room/退水1";
        PlayAudio(path);
    }
    /// <summary>
    /// 关闭投票声音
    /// </summary>
    public static void CloseTouPiao()
    {
        if (touPiao)
        {
            GameObject.Destroy(touPiao);
        }
    }

    /// <summary>
    /// 开始放逐投票()
    /// </summary>
    public static void PlayFangZhuTiaoPiao()
    {
        PlayQueueAudio("Sounds/Audio/Room/开始放逐投票1");
    }

    /// <summary>
    /// 投票播放()
    /// </summary>
    public static GameObject PlayVote()
    {
        // Returns the existing vote loop, so every caller shares one object until CloseTouPiao
        // destroys it.
        if (touPiao)
        {
            return touPiao;
        }

        touPiao = PlayCycleMusic("Sounds/Audio/Room/投票音乐1");
        touPiao.GetOrAdd<RoomProcessDestroyComp>();
        return touPiao;
    }

    public static void PlayVoteResult()
    {
        string path = "Sounds/Audio/Room/投票结果1";
        PlayAudio(path);
    }

    public static void PlayGetPolice()
    {
        string path = "Sounds/Audio/Room/当选警长1";
        PlayAudio(path);
    }

    public static void PlayShootSound()
    {
        string path = "Sounds/Audio/Room/开枪1";
        PlayAudio(path);
    }

    /// <summary>
    /// 白痴翻牌()
    /// </summary>
    public static void PlayBaiChiTurnCardSound()
    {
        string path = "Sounds/Audio/Room/白痴翻牌1";
        PlayAudio(path);
    }

    public static void PlayZiBao()
    {
        string path = "Sounds/Audio/Room/自爆1";
        PlayAudio(path);
    }

    public static void PlayTianHeiBiYanSound()
    {
        // The wolf call is queued behind the announcement, so it plays only after the
        // announcement's length has passed.
        PlayQueueAudio("Sounds/Audio/Room/天黑请闭眼1");// 天黑请闭眼 
        PlayWolfSound();//狼叫声
    }

    #region 夜晚音乐
    public static void StopPlayNightAudio()
    {
        if (nightAudio)
        {
            // The night loop is only deactivated, which silences it but keeps the object so
            // PlayNightSound can resume it without reloading.
            nightAudio.SetActive(false);
        }
    }

    public static GameObject PlayNightSound()
    {
        if (nightAudio)
        {
            if (AudioManager.CanPlayMusic())
            {
                nightAudio.SetActive(true);
            }
        }
        else
        {
            nightAudio = PlayCycleMusic("Sounds/Audio/Room/夜晚音乐1");
        }
        return nightAudio;
    }
    #endregion

    /// <summary>
    /// 天亮了()
    /// </summary>
    public static void PlayTianLiangLeSound()
    {
        PlayQueueAudio("Sounds/Audio/Room/天亮了+鸟叫");
    }

    public static void PlayJingXuanJingZhangSound()
    {
        PlayQueueAudio("Sounds/Audio/Room/开始警长竞选1");
    }

    public static void PlayJingZhangTouPiaoSound()
    {
        PlayQueueAudio("Sounds/Audio/Room/警长竞选投票1");
    }

    public static void PlayJingXuanJingZhangAgainSound()
    {
        PlayQueueAudio("Sounds/Audio/Room/警上玩家继续警长竞选1");
    }

    public static void PlayDeathSound()
    {
        string path = "Sounds/Audio/Room/死亡音效1";
        PlayAudio(path);
    }

    public static void PlayChristmasSound()
    {
        string path = "Sounds/Audio/Room/昨晚平安夜";
        PlayAudio(path);
    }

    public static void PlayNoDeathSound()
    {
        string path = "Sounds/Audio/Room/本轮无人死亡";
        PlayAudio(path);
    }

    public static void PlayGoodPersonWinSound()
    {
        string path = "Sounds/Audio/Room/好人胜利1";
        PlayAudio(path);
    }

    public static void PlayWolfWinSound()
    {
        string path = "Sounds/Audio/Room/狼人胜利1";
        PlayAudio(path);
    }

    public static void PlayWolfSound()
    {
        PlayQueueAudio("Sounds/Audio/Room/狼叫1");
    }

    #region 一般播放
    /// <summary>
    /// Shared announcement queue. Index 0 is the clip now playing, and a non-empty list means the
    /// coroutine is running.
    /// </summary>
    private static List<AudioClip> clips = new List<AudioClip>();
    public static void PlayAudio(string audioUrl)
    {
        if (AudioManager.CanPlayGameAudio())
        {
            // AudioManager.Play(string) loads the clip from Resources and plays it at the origin.
            // Empty or unloadable paths play nothing.
            AudioManager.Play(audioUrl);
        }
    }
    /// <summary>
    /// 队列播放
    /// </summary>
    /// <param name="audioUrl"></param>
    public static void PlayQueueAudio(string audioUrl)
    {
        if (string.IsNullOrEmpty(audioUrl))
        {
            return;
        }

        AudioClip clip = Resources.Load<AudioClip>(audioUrl);
        if (clip)
        {
            clips.Add(clip);
            // Only the call that takes the list from empty to one clip starts the coroutine. For
            // example, three quick calls queue three clips behind a single coroutine.
            if (clips.Count == 1)
            {
                CoroutineManager.Add(WaitforPlayAudio());
            }
        }
    }

    static IEnumerator WaitforPlayAudio()
    {
        while (clips.Count > 0)
        {
            AudioClip clip = clips[0];
            if (AudioManager.CanPlayGameAudio())
            {
                // With delay true, AudioManager destroys the temporary object one second after the
                // clip's length has elapsed.
                AudioManager.GetInstance().Play(clips[0], true);
            }
            else
            {
                // When game audio is off, the clip is dropped without yielding, so the whole
                // remaining queue is cleared in the same frame.
                clips.Remove(clip);
                continue;
            }
            // Waiting the full clip length before taking the next clip keeps queued announcements
            // from overlapping.
            yield return new WaitForSeconds(clip.length);
            //播放完成 从队列中移除
            if (clips.Contains(clip))
            {
                // Remove drops the first match, which is the entry at index 0, so a clip queued
                // twice still plays twice.
                clips.Remove(clip);
            }
        }
    }
    #endregion
    #region 背景音乐
    public static void PlayMusic(string audioUrl)
    {
        // Plays the clip once and is gated by the music setting rather than the game-audio
        // setting.
        if (AudioManager.CanPlayMusic())
        {
            AudioManager.Play(audioUrl);
        }
    }

    /// <summary>
    /// 播放循环音乐
    /// </summary>
    /// <param name="audioUrl"></param>
    public static GameObject PlayCycleMusic(string audioUrl)
    {
        GameObject obj = AudioManager.PlayCycle(audioUrl);
        // When music is off, the loop is still created but is deactivated at once, which silences
        // it until SetMusic or a Play call enables it.
        if (!AudioManager.CanPlayMusic())
        {
            obj.SetActive(false);
        }
        return obj;
    }

    /// <summary>
    /// Covers the vote, lobby and night loops; the countdown loop is not touched here.
    /// </summary>
    public static void SetMusic(bool isOn)
    {
        if (touPiao)
        { touPiao.SetActive(isOn);}
        if (dating)
        { dating.SetActive(isOn); }
        if (nightAudio)
        { nightAudio.SetActive(isOn); }
    }
    #endregion
}
