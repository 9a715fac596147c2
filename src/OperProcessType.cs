/// <summary>
/// Values run from 1 to 26 without gaps, then jump to 50 and 51. Range checks must allow for that
/// gap.
/// </summary>
public enum OperProcessType
{
    None = 0,
    DaoZeiZhiXingDongZuo = 1,
    HunXueErZhiXingDongZuo = 2,
    YuYanJiaZhiXingDongZuo = 3,
    ShouWeiZhiXingDongZuo = 4,
    LangRenZhiXingDongZuo = 5,
    NvWuZhiXingDongZuo = 6,
    JingXuanJingZhang = 7,
    JingZhangFaYan = 8,
    JingZhangTouPiao = 9,
    JingZhangPkFaYan = 10,
    JingZhangPkTouPiao = 11,
    WanShangCaoZuoJiNengShengXiao = 12,
    WanShangSiWangLiuYiYan = 13,
    FangZhuFaYan = 14,
    FangZhuTouPiao = 15,
    FangZhuPkFaYan = 16,
    FangZhuPkTouPiao = 17,
    FangZhuJiNengShengXiao = 18,
    FangZhuLiuYiYan = 19,
    RobberyJob = 20,
    SEERAndWolf = 21,
    PolicJueDingFaYanShunXun = 22,
    StartGame = 23,
    ChangeCheriff = 24,
    AmpleAbstain = 25,
    FangZhuMain = 26,
    /// <summary>
    /// 50 and 51 sit apart from the 1 to 26 sequence.
    /// </summary>
    CheriffPower = 50,
    ShowJob = 51,
}
