/// <summary>
/// 战斗中触发的引导区（GuideData.ZoneId）
/// </summary>
public enum GuideSpot
{
    AttackButton = 3,   // 新手关第一次受伤：开火
    WeaponButton = 5,   // 新手关出现武器：拾取，之后接 4 号区切换武器
}
