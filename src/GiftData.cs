/// <summary>
/// 礼包（GiftDatas 表）；GiftNType 为 Item_Type（黄金礼包 6 号的 Type 列存的是武器/角色 ID）
/// </summary>
public class GiftData
{
    public int Id;
    public int Type;
    public string Name;
    public string TalkingDataID;
    public int PriceGem;
    /// <summary>
    /// Holds an Item_Type value; Gift1ExtraData and Gift1Amount give the item ID and count in the
    /// same way as Item's ExtraData and Num.
    /// </summary>
    public int Gift1Type;
    public int Gift1ExtraData;
    public int Gift1Amount;
    public string Gift1Text;
    public int Gift2Type;
    public int Gift2ExtraData;
    public int Gift2Amount;
    public string Gift2Text;
    public int Gift3Type;
    public int Gift3Amount;
    public string Text2;
    public string Text3;
    public string Text4;
}
