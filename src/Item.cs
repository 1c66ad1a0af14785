/*
 * Holds one reward's type, item ID, count, draw probability and label; the SlotData constructor
 * forwards a table row, casting its Type to Item_Type. InitUI parents the given transform and
 * places it at height pos.
 */
using UnityEngine;

/// <summary>
/// 一件奖励物品（每日签到、抽奖）：类型、物品 ID、数量；InitUI 把它显示到界面上
/// </summary>
public class Item : Object
{
    public Item_Type Type;
    public int ExtraData;
    public int Num;
    public float Probability;
    public string Text;

    public Item(SlotData s) : this((Item_Type)s.Type, s.ExtraData, s.Amount, s.Probability, s.Text)
    {
    }

    public Item(Item_Type type, int extraData, int num, float probability, string text)
    {
        Type = type;
        ExtraData = extraData;
        Num = num;
        Probability = probability;
        Text = text;
    }

    public virtual void InitUI(Transform item_Transform, Transform parent, int pos)
    {
        parent.AttachChild(item_Transform);
        item_Transform.localPosition = new Vector3(0, pos, 0);
    }
}
