/// <summary>
/// 僵尸防御类型中的特殊值（与 ZombieData.DefenceType 比较）
/// </summary>
public enum ZombieState
{
    Shield = 4,     // BOSS
}
