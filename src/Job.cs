using System.ComponentModel;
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
    [Description("错误")]
    None = 0,
    /// <summary>
    /// 狼人
    /// </summary>
    [Description("狼人")]
    WEREWOLF = 1,
    /// <summary>
    /// 预言家
    /// </summary>
    [Description("预言家")]
    SEER = 2,
    /// <summary>
    /// 猎人
    /// </summary>
    [Description("猎人")]
    HUNTER = 3,
    /// <summary>
    /// 女巫
    /// </summary>
    [Description("女巫")]
    SORCERESS = 4,
    /// <summary>
    /// 守卫(捞人)
    /// </summary>
    [Description("守卫")]
    GUARD = 5,
    /// <summary>
    /// 盗贼
    /// </summary>
    [Description("盗贼")]
    THIEF = 6,
    /// <summary>
    /// 丘比特(连人)
    /// </summary>
    [Description("丘比特")]
    CUPID = 7,
    /// <summary>
    /// 混血
    /// </summary>
    [Description("混血")]
    HYBRID = 8,
    /// <summary>
    /// 白痴
    /// </summary>
    [Description("白痴")]
    IDIOT = 9,
    /// <summary>
    /// 平民
    /// </summary>
    [Description("平民")]
    CIVILIAN = 10,
    /// <summary>
    /// 好人
    /// </summary>
    [Description("好人")]
    GOOD = 11,
    /// <summary>
    /// 飞民
    /// </summary>
    [Description("飞民")]
    GOODMAND = 12,
}
