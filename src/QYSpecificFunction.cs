/// <summary>
/// 运营控制的特定功能，按位组合（见 PGIAPManager 中的说明）
/// </summary>
public enum QYSpecificFunction
{
    Basic = 1,          // 基础费率付费
    Slot = 2,           // Slot 号发送
    Tel = 4,            // 获取电话号码
    Declaration = 8,    // 资费/退订/帮助声明
    Weekend = 16,       // 周末包月
}
