/// <summary>
/// 等级表: ConfigManager.LevelConfig maps each level to its LevelItem.
/// </summary>
public class LevelConfig
{
    public class LevelItem
    {
        public int minExp;
        public int maxExp;
    }
}
