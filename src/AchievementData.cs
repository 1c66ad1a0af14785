/// <summary>
/// 成就（Achievements 表），同一 Category 的各级按顺序排列
/// </summary>
public class AchievementData
{
    public int Id;
    public int Category;
    public string Name;
    public string Explain;
    public int Target;
    public int RewardGold;
    public int RewardGems;
    public int Progress;    // 运行时：当前进度，-100 为可领取
}
