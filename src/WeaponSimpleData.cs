/// <summary>
/// 武器的战斗数据（角色武器与机甲武器共用）
/// </summary>
public class WeaponSimpleData
{
    public int Id;
    public string Name;
    public string PrefabName;       // Prefab/Weapons/Boy/ 下的武器
    public string FirePrefabName;   // Prefab/Weapons/GunFrie/ 下的开火特效，逗号分隔
    public string BulletPrefab;     // 子弹（完整路径），为空则为即时命中
    public string BulletLinePrefab; // 弹道特效
    public string HitEffectPrefab;  // 命中特效
    public string FireSoundPath;
    public string HitSoundPath;
    /// <summary>
    /// Holds one of the AnimType values, for example 4 for Stabbed or 5 for WaveFire.
    /// </summary>
    public int AnimType;
    /// <summary>
    /// Matched with AttackDefenceFactor.AttackType, together with the target's defence type, to
    /// pick a damage factor; a pair with no row counts as 1.
    /// </summary>
    public int AttackType;
    public float Damage;
    public float Cooldown;
    public float RangeX;
    public float RangeY;
    public float BulletsMaxRange;
    public float BulletsSpeed;
    public float BulletYOffset;
    public float Attenuation;       // 穿透后伤害衰减
    public float Piercing;
    public float FreezingTime;
    public float Knockback;
}
