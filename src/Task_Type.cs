/// <summary>
/// 升级任务的类型（TaskData.TargetParam）：1 武器（DialogBuyAmmo 直接传 1），2 角色/机甲
/// </summary>
public enum Task_Type
{
    Upgrade = 2,
}
