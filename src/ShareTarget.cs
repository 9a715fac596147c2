/// <summary>
/// Zero is the default, so an unset target means WXSceneSession.
/// </summary>
public enum ShareTarget
{
    WXSceneSession = 0,    // /**< 聊天界面 */
    WXSceneTimeline = 1,   // /**< 朋友圈 */
    WXSceneFavorite = 2    // /**< 收藏 */

}
