/// <summary>
/// 僵尸行为模式（LevelSpawnerData.AttackMode）
/// </summary>
public enum ZombieAttackMode
{
    Static,
    Attacking,
    Free,
    Passive,
    Guard,
}
