//0        无
//1        狼人
//2        预言家
//3        猎人
//4        女巫
//5        守卫(捞人)
//6        盗贼
//7        丘比特(连人)
//8        混血
//9        白痴
//10       平民
//11	   好人
//12	   飞民
public enum Job
{
    /// <summary>
    /// 错误
    /// </summary>
    None = 0,
    /// <summary>
    /// 狼人
    /// </summary>
    WEREWOLF = 1,
    /// <summary>
    /// 预言家
    /// </summary>
    SEER = 2,
    /// <summary>
    /// 猎人
    /// </summary>
    HUNTER = 3,
    /// <summary>
    /// 女巫
    /// </summary>
    SORCERESS = 4,
    /// <summary>
    /// 守卫(捞人)
    /// </summary>
    GUARD = 5,
    /// <summary>
    /// 盗贼
    /// </summary>
    THIEF = 6,
    /// <summary>
    /// 丘比特(连人)
    /// </summary>
    CUPID = 7,
    /// <summary>
    /// 混血
    /// </summary>
    HYBRID = 8,
    /// <summary>
    /// 白痴
    /// </summary>
    IDIOT = 9,
    /// <summary>
    /// 平民
    /// </summary>
    CIVILIAN = 10,
    /// <summary>
    /// 好人
    /// </summary>
    GOOD = 11,
    /// <summary>
    /// 飞民
    /// </summary>
    GOODMAND = 12,
}
