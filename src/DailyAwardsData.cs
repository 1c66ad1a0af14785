/// <summary>
/// 每日签到奖励（DailyAwardsDatas 表）：Id 1~7 为每天的奖励，Id+7 为已拥有时的替代奖励
/// </summary>
public class DailyAwardsData : SlotData
{
    public int Id;
}
