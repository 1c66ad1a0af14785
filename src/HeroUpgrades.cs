/// <summary>
/// 角色升级（HeroUpgrades 表，按 FromId 取）
/// </summary>
public class HeroUpgrades
{
    public int FromId;
    public int ToId;
    public int Gold;
    public int Gems;
}
