/// <summary>
/// 战斗道具（ItemDatas 表）：1 血包（回血比例），2 手雷（伤害与范围）
/// </summary>
public class ItemData
{
    public int Id;
    public float Parameter;
    public float RangeX;
    public float RangeY;
}
