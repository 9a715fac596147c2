/// <summary>
/// 发言类型 (PlayerSpeakNotify.type): the number of the OperProcessType step the speech belongs to
/// </summary>
public enum SpeakType
{
    ShangJingPkFaYan = 10,
    LiuYiYan = 13,
    FangZhuPkFaYan = 16,
}
