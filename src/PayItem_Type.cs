/// <summary>
/// 计费点（PGIAPManager 的 PayItem index，同时也是 BuyData 的 Id）
/// </summary>
public enum PayItem_Type
{
    InGold_NewHero = 10,    // 一键满级
}
