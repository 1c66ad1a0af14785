/*
 * Shows the saved medical kit or grenade count on a battle item button, and RefreshUI has to be
 * called again whenever that count changes.
 */
using UnityEngine;

/// <summary>
/// 战斗中的道具按钮（血包、手雷）：显示存档里的数量；用完再按时由 BattleUIController 弹出礼包购买
/// </summary>
public class BuyItem : MonoBehaviour
{
    public Item_Type itemType;
    public UILabel count;

    void Start()
    {
        RefreshUI();
    }

    public void RefreshUI()
    {
        int num = itemType == Item_Type.Medical ? GameRunningData.Instance.MedicalCount : GameRunningData.Instance.GrenadesCount;
        count.text = num.ToString();
    }
}
