using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// No explicit values, so jewel is 0 and prop is 1.
/// </summary>
public enum AwardType
{
    jewel,//宝石
    prop//道具
}
