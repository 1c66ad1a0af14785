/// <summary>
/// 一个关卡的刷怪点（DataManager.GetLevelSpawners）
/// </summary>
public class LevelSpawners
{
    public LevelSpawnerData[] Objects;
}
