/// <summary>
/// 武器升级（WeaponUpgrades 表，按 FromId 取）
/// </summary>
public class WeaponUpgrades
{
    public int FromId;
    public int ToId;
    public int Gold;
    public int Gems;
}
