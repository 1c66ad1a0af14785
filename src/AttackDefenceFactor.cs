/// <summary>
/// 攻击类型对防御类型的伤害系数（AttackDefenceFactors 表，未列出的为 1）
/// </summary>
public class AttackDefenceFactor
{
    public int AttackType;
    public int DefenceType;
    public float Factor;
}
