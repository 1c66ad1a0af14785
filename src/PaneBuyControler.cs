using UnityEngine;

/// <summary>
/// 金币钻石商店（BuyData 1~8）：钻石包用钱买（计费点），金币包用钻石换，与同价的钻石包等值（1 钻石 = 100 金币）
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
        if (data.Gem > 0)
        {
            DialogUIControl.Instance.ShowBuyGemsDialogNoXINSHOU(true, 0, data.Gem, true, false);
            return;
        }
        int gem = data.Gold / 100;
        if (!Util.CanBuy(0, gem))
        {
            DialogUIControl.Instance.ShowBuyGemsDialog(true, 0, gem);
            return;
        }
        GameRunningData.Instance.GemSize -= gem;
        Util.GetItem(Item_Type.Gold, 0, data.Gold, true);
        if (GameUIControler.m_pIns != null)
        {
            GameUIControler.m_pIns.RefreshGoldAndGem();
        }
        if (BattleScene.Instance != null)
        {
            BattleScene.Instance.AddGem(0);
            BattleScene.Instance.AddGold(0);
        }
    }
}
