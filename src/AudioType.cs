using UnityEngine;

/// <summary>
/// 音频类型
/// </summary>
public enum AudioType
{
    /// <summary>
    /// 操作类音频
    /// </summary>
    OperationAudio = 0,
    /// <summary>
    /// 游戏音频(背景音)
    /// </summary>
    GameMusic = 1,
    /// <summary>
    /// 通用类音频
    /// </summary>
    Normal=2,
}
