/// <summary>
/// 机甲升级（MechUpgrades 表，按 FromId 取），还需要 Fragment 个机甲碎片
/// </summary>
public class MechUpgrades
{
    public int FromId;
    public int ToId;
    public int Gold;
    public int Gems;
    public int Fragment;
}
