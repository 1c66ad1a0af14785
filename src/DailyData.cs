/// <summary>
/// 每日任务（DailyDatas 表，Id 1~16，分组见 MedalControler）
/// </summary>
public class DailyData : AchievementData
{
}
