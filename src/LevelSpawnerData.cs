/// <summary>
/// 关卡刷怪点（LevelSpawners 表，按 LevelId 取）
/// </summary>
public class LevelSpawnerData
{
    /// <summary>
    /// Rows sharing a LevelId form one LevelSpawners.Objects array.
    /// </summary>
    public int LevelId;
    public int StageLevel;
    public float Probability;
    public int ZombieId;
    public string PrefabPath;
    public string AttackMode;
    public int Count;
    public int Capacity;
    public float StartX;
    public float StartY;
    public float StartTime;
    public float MinInterval;
    public float MaxInterval;
    public float SpawnX;
    public float SpawnY;
    public float DistanceX;
    public float DistanceY;
    public string LootPrefabPath;
    public int LootCount;
    public int LootValue;
}
