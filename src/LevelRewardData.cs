/// <summary>
/// 关卡奖励（LevelRewards 表）：主线关卡按评分 0~3 各一行，挑战关卡一行；碎片为碎片 ID，0 为无
/// </summary>
public class LevelRewardData
{
    public int LevelId;
    public int Score;
    public int Gold;
    public int Gem;
    public int LootHeroFragment;
    public int LootHeroFragmentAmount;
    /// <summary>
    /// Chance of dropping LootHeroFragmentAmount of LootHeroFragment; the weapon and mech loot
    /// groups follow the same pattern.
    /// </summary>
    public float LootHeroFragmentProbability;
    public int LootWeaponFragment;
    public int LootWeaponFragmentAmount;
    public float LootWeaponFragmentProbability;
    public int LootMechFragment;
    public int LootMechFragmentAmount;
    public float LootMechFragmentProbability;
}
