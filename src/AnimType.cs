/// <summary>
/// 武器动作类型（数据表 AnimType 列，也是角色 Animator 的 weaponType 参数）。
/// 调用方既拿它和 int 比较又直接传给 SetInteger，所以是 int 常量而不是 enum。
/// </summary>
public static class AnimType
{
    public const int Stabbed = 4;   // 匕首：前刺/砍交替
    public const int WaveFire = 5;  // 电弧：连锁攻击
}
