/// <summary>
/// 勋章界面的分页
/// </summary>
public enum MedalPanel
{
    ACHIEVEMENT,
    DAILY,
}
