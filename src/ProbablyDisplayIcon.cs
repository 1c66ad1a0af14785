/*
 * Gift icon that decides its own visibility. Init checks saved data or pay settings for its gift
 * kind and also hides the icon when its countdown is exactly 0. It returns whether the icon is
 * shown so callers can chain icons. Update displays the remaining time and restarts the countdown
 * whenever it reaches 0, and OnClick opens the matching gift panel.
 */
using UnityEngine;

/// <summary>
/// 界面上可能显示的礼包图标：按存档和礼包计时决定是否显示，显示限时礼包的倒计时（到时重新计时），点击打开礼包
/// </summary>
public class ProbablyDisplayIcon : MonoBehaviour
{
    public enum GiftIcon
    {
        Beginner,   // 新手礼包
        Gold,       // 黄金礼包
        Battle,     // 战斗（道具）礼包
        Weekend,    // 周末礼包
        Summer,     // 暑假礼包
        Dhjl,       // 兑换奖励：兑换码界面不在游戏里，不显示
    }

    public GiftIcon m_Gift;
    public UILabel m_Time;

    public bool Init()
    {
        bool show = false;
        switch (m_Gift)
        {
            case GiftIcon.Beginner:
                show = !GameRunningData.Instance.LuckyGiftIsBuy;
                break;
            case GiftIcon.Gold:
                show = GiftUIControl.HuangJinCanBuy();
                break;
            case GiftIcon.Battle:
                show = true;
                break;
            case GiftIcon.Weekend:
                // Needs the weekend pay setting to be 1 and the saved Weekend value not to be
                // "Receive".
                show = PGIAPManager.sharedInstance.WeekendDeclaration == 1 && !GameRunningData.LoadData("Weekend", string.Empty).Equals("Receive");
                break;
            case GiftIcon.Summer:
                show = !GameRunningData.LoadData("Summer", string.Empty).Equals("Receive");
                break;
        }
        // -1 (no time limit) passes this test; Dhjl stays hidden because its switch case never
        // sets show.
        show = show && TimeLeft() != 0;
        Show(show);
        return show;
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    // 限时礼包的剩余秒数，-1 为不限时
    private int TimeLeft()
    {
        switch (m_Gift)
        {
            case GiftIcon.Beginner: return GiftTimeCount.GetBeginnerTime();
            case GiftIcon.Gold: return GiftTimeCount.GetGoldGiftTime();
            case GiftIcon.Battle: return GiftTimeCount.GetBattleGiftTime();
            case GiftIcon.Weekend: return GiftTimeCount.GetWeekendTime();
        }
        return -1;
    }

    void Update()
    {
        int left = TimeLeft();
        // The countdown is reset and reread in the same frame, so the label never shows an expired
        // 0.
        if (left == 0)
        {
            switch (m_Gift)
            {
                case GiftIcon.Beginner: GiftTimeCount.ResetBeginnerTime(); break;
                case GiftIcon.Gold: GiftTimeCount.ResetGoldGiftTime(); break;
                case GiftIcon.Battle: GiftTimeCount.ResetBattleGiftTime(); break;
                case GiftIcon.Weekend: GiftTimeCount.ResetWeekendTime(); break;
            }
            left = TimeLeft();
        }
        // An untimed gift shows an empty label.
        m_Time.text = left < 0 ? string.Empty : Util.ToTimeMinutes(left);
    }

    void OnClick()
    {
        switch (m_Gift)
        {
            case GiftIcon.Beginner: GiftUIControl.Instance.ShowXINSHOU(); break;
            case GiftIcon.Gold: GiftUIControl.Instance.ShowHUANGJIN(); break;
            case GiftIcon.Battle: GiftUIControl.Instance.ShowDAOJV(); break;
            case GiftIcon.Weekend: GiftUIControl.Instance.ShowZHOUMO(); break;
            case GiftIcon.Summer: GiftUIControl.Instance.ShowSHUJIA(); break;
        }
    }
}
