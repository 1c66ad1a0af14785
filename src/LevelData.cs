/// <summary>
/// 关卡（Levels 表）：Type 1 主线（Id 0~50，0 为新手关），Type 2 挑战（Id = 地图*100 + 难度）
/// </summary>
public class LevelData
{
    public int Id;
    public int Type;
    public int ZoneId;
    public string ZoneName;
    public int StreetId;
    public string StreetName;
    public float StreetLocX;
    public float StreetLocY;
    public int OpenStars;
    public string QuestObjectiveType;    // Kill / Survive / Escape / Boss
    public string QuestObjectiveTarget;  // 逗号分隔的分段目标，最后一个为总目标
    public string QuestObjectiveParam;   // Kill/Boss：僵尸 ID，0 为任意
    public string QuestStatusTextFormat;
    public string CameraRangeX;          // 每一段的镜头右边界
    public float StartX;
    public int RecommendedFighting;
    public int ExtraFighting;
    public int FighterBombCount;
    public float FighterStartBombTime;
    public float FighterBombCooldownTime;
    public float FighterBombDamage;
}
