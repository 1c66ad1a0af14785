/// <summary>
/// 僵尸（Zombies 表），DefenceType 4 为 BOSS
/// </summary>
public class ZombieData
{
    public int Id;
    public string Name;
    public string PrefabPath;
    /// <summary>
    /// Multiplied into the prefab's default localScale by Zombie and Roadblock.
    /// </summary>
    public float PrefabScale;
    public int Level;
    public float LifeMax;
    public int LifeSplit;            // BOSS 血条分段数
    public float MoveSpeed;
    public float Damage;
    public int AttackType;
    public int DefenceType;
    public float AttackRangeX;
    public float AttackRangeY;
    /// <summary>
    /// Seconds between attack starts, copied into Zombie.attackCooldown.
    /// </summary>
    public float AttackCooldown;
    public string HitSoundPath;
    public string DieSoundPath;
}
