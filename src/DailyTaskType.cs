/// <summary>
/// 按关卡类型计数的每日任务，数值即 DailyData 的 Id（8~10，见 MedalControler.RefreshDailyData）
/// </summary>
public enum DailyTaskType
{
    Kill = 8,
    Escape = 9,
    Survive = 10,
}
