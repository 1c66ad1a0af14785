/*
 * Copies a GiftData row's name, two gift texts, three extra texts and gem price into the gift
 * panel's labels; calling Show again repaints the panel for another row.
 */
using UnityEngine;

/// <summary>
/// 礼包界面：名称、内容和钻石价格（按钮由 GiftUIControl 设置）
/// </summary>
public class Gift : MonoBehaviour
{
    public UILabel Title;
    public UILabel Gift1;
    public UILabel Gift2;
    public UILabel Text2;
    public UILabel Text3;
    public UILabel Text4;
    public UILabel Price;

    public void Show(GiftData data)
    {
        Title.text = data.Name;
        Gift1.text = data.Gift1Text;
        Gift2.text = data.Gift2Text;
        Text2.text = data.Text2;
        Text3.text = data.Text3;
        Text4.text = data.Text4;
        Price.text = data.PriceGem.ToString();
    }
}
