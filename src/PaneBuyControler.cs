/*
 * Gold and gem shop panel: each buy button passes a BuyData id whose gold and gem amounts go to
 * the buy dialog, and UpdateDepth raises the item list's layer.
 */
using UnityEngine;

/// <summary>
/// 金币钻石商店（BuyData 1~8）：金币包和钻石包都用钱买（计费点）
/// </summary>
public class PaneBuyControler : DialogBean
{
    public UIPanel m_ItemsPanel;

    // 商品列表的面板要比商店本身高一层
    public void UpdateDepth(int depth)
    {
        m_ItemsPanel.depth = depth;
        m_ItemsPanel.sortingOrder = depth;
    }

    public void OnBuyClick(int id)
    {
        BuyData data = DataManager.GetBuyDataByID(id);
        DialogUIControl.Instance.ShowBuyGemsDialogNoXINSHOU(true, data.Gold, data.Gem, true, false);
    }
}
