/*
 * Singleton pop-up that shows a line of text, or a reward item built by DailyAwardsItem, and hides
 * itself once showTime seconds of unscaled time have passed.
 */
using UnityEngine;

/// <summary>
/// 简单提示：一行文字或领到的物品，显示一会儿后自己关闭（战斗暂停时也计时）
/// </summary>
public class SimpleDialog : MonoBehaviour
{
    private static SimpleDialog m_pIns;
    public static SimpleDialog Instance
    {
        get { return m_pIns; }
    }

    public UILabel m_Text;
    public Transform m_Item;
    public float showTime = 2f;
    private float timeLeft;

    void Awake()
    {
        m_pIns = this;
        gameObject.SetActive(false);
    }

    public void ShowTips(string text)
    {
        gameObject.SetActive(true);
        m_Item.gameObject.SetActive(false);
        m_Text.text = text;
        // Each call restarts the countdown, so a new tip replaces the current one and gets the
        // full showTime.
        timeLeft = showTime;
    }

    public void ShowItem(Item_Type type, int extraData, int num)
    {
        ShowTips(GlobalText.Congratulations_Success_Receive + " x" + num);
        m_Item.gameObject.SetActive(true);
        // Clears each slot's Root so the previous reward's visuals don't stay under the new one.
        foreach (Transform slot in m_Item)
        {
            slot.Find("Root").DestroyAllChild();
        }
        new DailyAwardsItem(type, extraData, num, 0, string.Empty).InitUI(m_Item, transform, 0);
    }

    void Update()
    {
        timeLeft -= RealTime.deltaTime;
        if (timeLeft <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
