using System.Collections.Generic;

/// <summary>
/// 新手引导: the rules texts and the role introductions of the help screens.
/// </summary>
public class NewGuideConfig
{
    public string victoryOrDefeatContent;
    public string gamePlay;
    public List<RoleIntroductionItem> RoleIntroductions = new List<RoleIntroductionItem>();

    public class RoleIntroductionItem
    {
        public string CardImage;
        public string Content;
        public string CardName;
    }
}
