/// <summary>
/// 成就类别（AchievementData.Category）
/// </summary>
public enum AchievementType
{
    /// <summary>
    /// Values start at 1 and match AchievementData.Category numbers.
    /// </summary>
    Kill = 1,
    Boss = 2,
    PlayTime = 3,
    Day = 4,
    WeaponOwn = 5,
    WeaponUpgrades = 6,
    HeroUpgrades = 7,
}
