//[0, 存活, ]
//[1, 刀死, 神职被狼杀死]
//[2, 毒死, ]
//[3, 票死, ]
//[4, 剑死, ]
//[5, 枪死, ]
//[6, 自残死, 非票出局的双亡情况，由上警后的警长或投票结果决定是否自残]

public enum DeadReason
{
	/// <summary>
	/// 存活
	/// </summary>
	Live = 0,
	/// <summary>
	/// 刀死
	/// </summary>
	Knife = 1,
	/// <summary>
	///  毒死
	/// </summary>
	Poison = 2,
	/// <summary>
	/// 票死
	/// </summary>
	Ticket = 3,
	/// <summary>
	/// 枪死
	/// </summary>
	Gun = 5,
    /// <summary>
    /// 自残死
    /// </summary>
    SelfKill = 6,
}
