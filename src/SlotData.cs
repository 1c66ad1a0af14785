/// <summary>
/// 老虎机奖品（SlotDatas 表）；Type 为 Item_Type，ExtraData 为物品/碎片 ID
/// </summary>
public class SlotData
{
    public int Type;
    public int ExtraData;
    public int Amount;
    public float Probability;
    public string Text;
}
