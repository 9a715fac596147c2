/// <summary>
/// Numbers the actions a player can perform in a game. The values are explicit and run 1 through 27
/// in sequence, with CheriffDestroy set apart at 100. Because every value is written out,
/// reordering or adding members leaves the existing numbers unchanged.
/// </summary>
public enum PlayerExecType
{
    DaoZeiXuanPai = 1,
    HunXueErHunRen = 2,
    YuYanJiaYanRen = 3,
    ShouWeiShouRen = 4,
    LangRenShaRen = 5,
    NvWuJiuRen = 6,
    NvWuDuRen = 7,
    ShangJing = 8,
    TuiShui = 9,
    JingZhangTouPiao = 10,
    YiJiaoJingHui = 11,
    LieRenDaiRen = 12,
    FangZhuTouPiao = 13,
    RenLang = 14,
    DangXuanJingZhang = 15,
    BaiChiShenFenXianShi = 16,
    UsingTimeCard = 17,

    RobRole = 18,
    WolfTalkAgree = 19, //狼人谈话同意 
    WolfTalkKnife = 20,//狼人谈话亮刀
    WolfTalkShangJing = 21, //狼人谈话上警
    WolfTalkShengTui = 22, //狼人谈话生推
    WolfTalkDisAgree = 23, //狼人谈话不同意
    PoliceDecisionTalk = 24, //警长决定
    FreeSpeechStart = 25, // 自由发言开始
    FreeSpeechEnd = 26, // 自由发言结束
    SelectJob = 27, // 选择职业

    /// <summary>
    /// 警长 - 处决
    /// </summary>
    CheriffDestroy = 100
}
