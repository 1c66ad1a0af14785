/// <summary>
/// 关卡结算翻牌奖品（EndSlotDatas 表），Id 为关卡 ID
/// </summary>
public class EndSlotData : SlotData
{
    public int Id;
}
