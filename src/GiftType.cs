/// <summary>
/// 礼包类型（GiftData.Type）
/// </summary>
public enum GiftType
{
    WeaponGift = 4,     // 关卡中拾取武器后的武器礼包
}
