/// <summary>
/// 计费点内容（BuyDatas 表），Id 与 PGIAPManager 的计费点 index 相同
/// </summary>
public class BuyData
{
    public int Id;
    public int Gold;
    public int Gem;
    public int Gold360More;
    public int Gem360More;
    public float Price;
    public float Original_Price;
}
