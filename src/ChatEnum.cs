/// <summary>
/// 聊天频道
/// </summary>
public enum ChatChannel
{
	/// <summary>
	/// 综合
	/// </summary>
	All = 0,
	/// <summary>
	/// 房间(包括大厅)
	/// </summary>
	Room,
	/// <summary>
	/// 军团
	/// </summary>
	Regiment,
	/// <summary>
	/// 世界喇叭(发送只有自己看到)
	/// </summary>
	WorldTrumpet,
	/// <summary>
	/// 大世界喇叭
	/// </summary>
	BigWorldTrumpet,
	/// <summary>
	/// 私聊
	/// </summary>
	PrivateChat,
	/// <summary>
	/// 系统
	/// </summary>
	System,
}

/// <summary>
/// 聊天消息类型
/// </summary>
public enum ChatMessageType
{
	/// <summary>
	/// 语音
	/// </summary>
	Voice = 1,
	/// <summary>
	/// 文本
	/// </summary>
	Text = 2,
}


/// <summary>
/// 聊天游戏标识
/// </summary>
public enum ChatGameTag
{
	/// <summary>
	/// 正常
	/// </summary>
	normal = 0,
	/// <summary>
	/// 大转盘
	/// </summary>
	turntable = 1,
    /// <summary>
    /// 谁是卧底
    /// </summary>
    WhoIsUndercover = 2,

    
}




/// <summary>
/// 聊天图片类型
/// </summary>
public enum ChatImageType
{
    /// <summary>
    /// 红包
    /// </summary>
    RedPacket = 41,
    /// <summary>
    /// 大转盘
    /// </summary>
    Turntable = 42,
    /// <summary>
    /// 聊天内容里面的web界面
    /// </summary>
    webItem = 50,
    /// <summary>
    /// 谁是卧底1号
    /// </summary>
    UndercoverIdentifyNum1 = 91,
    /// <summary>
    /// 谁是卧底2号
    /// </summary>
    UndercoverIdentifyNum2 = 92,
    /// <summary>
    /// 谁是卧底3号
    /// </summary>
    UndercoverIdentifyNum3 = 93,
    /// <summary>
    /// 谁是卧底4号
    /// </summary>
    UndercoverIdentifyNum4 = 94,
    /// <summary>
    /// 谁是卧底5号
    /// </summary>
    UndercoverIdentifyNum5 = 95,
    /// <summary>
    /// 谁是卧底6号
    /// </summary>
    UndercoverIdentifyNum6 = 96,
    /// <summary>
    /// 谁是卧底7号
    /// </summary>
    UndercoverIdentifyNum7 = 97,
    /// <summary>
    /// 谁是卧底8号
    /// </summary>
    UndercoverIdentifyNum8 = 98,
}
