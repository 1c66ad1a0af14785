/*
 * Drives the level-select scene's top bar and switches the main menu's panels. Awake sets the
 * m_pIns singleton and, when the stored AwardDay differs from today's day number, clears the daily
 * award flag, refreshes the medal daily data and saves. Start fills the gold, gem and fighting
 * labels, decides which gift icons appear and whether the daily award panel opens. While the
 * component is enabled, group-0 MainButton clicks close every panel (which saves) and open either
 * a shop tab or the medal, gift or slot panel. Invoke_Back returns from a panel to the map, or
 * from the map to the main menu.
 */
using System;
using UnityEngine;

/// <summary>
/// 关卡场景的顶栏：标题、金币、钻石、战斗力、礼包图标、返回；
/// 主界面的按钮（MainButton 第 0 组）打开商店、成就、礼包、抽奖界面；每天第一次进入时重置签到和每日任务
/// </summary>
public class GameUIControler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read by the static SetTitle, so SetTitle only works after this component
    /// has awoken.
    /// </summary>
    public static GameUIControler m_pIns;

    public UILabel m_Title;
    public UILabel m_Gold;
    public UILabel m_Gem;
    public UILabel m_Fighting;

    public GameObject m_Main;
    public GameObject m_Slot;
    public QuestUIControler m_QuestUIControler;
    public QuestUIControler m_QuestTJLUIControler;
    public ShopUIControler m_ShopUIControler;
    public DailyAwardsUIControler m_DailyAwards;

    public ProbablyDisplayIcon m_Beginner;
    public ProbablyDisplayIcon m_GoldIcon;
    public ProbablyDisplayIcon m_BattleIcon;
    public ProbablyDisplayIcon m_WeekendIcon;

    void Awake()
    {
        m_pIns = this;
        // 有服务器时间时按服务器时间算日子
        int today = ServerTime.Instance.syncTimeFlag ? Util.GetCurrentTime() : int.Parse(DateTime.Now.ToString("yyyyMMdd"));
        // AwardDay is written before the reset, and the final Save stores it together with the
        // cleared flag and the refreshed medal data.
        if (GameRunningData.LoadData("AwardDay", 0) != today)
        {
            GameRunningData.SaveData("AwardDay", today);
            GameRunningData.Instance.DailyAwardsHasReceived = false;
            MedalControler.RefreshDailyData();
            GameRunningData.Save();
        }
    }

    void OnEnable()
    {
        // The event is static, so it is unsubscribed in OnDisable to keep it from calling a
        // disabled controller.
        MainButton.OnGroupButtonClick += OnButtonClick;
    }

    void OnDisable()
    {
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    void Start()
    {
        RefreshGoldAndGem();
        // Init returns whether the icon is shown, and && short-circuits: the gold icon is tried
        // only if the beginner icon is hidden, and the battle icon only if both are hidden.
        if (!m_Beginner.Init() && !m_GoldIcon.Init())
        {
            m_BattleIcon.Init();
        }
        m_WeekendIcon.Init();
        // Awake has already cleared the flag on a new day, so the panel reopens once per day.
        m_DailyAwards.gameObject.SetActive(!GameRunningData.Instance.DailyAwardsHasReceived);
        AudioManager.Instance.PlayMusic(AudioManager.MenuBgMusicFilePath);
    }

    public static void SetTitle(string title)
    {
        m_pIns.m_Title.text = title;
    }

    public void RefreshGoldAndGem()
    {
        m_Gold.text = GameRunningData.Instance.GoldSize.ToString();
        m_Gem.text = GameRunningData.Instance.GemSize.ToString();
        RefreshFighting();
    }

    public void RefreshFighting()
    {
        m_Fighting.text = FightingControler.GetAllFighting().ToString();
    }

    // 0 战士，1 武器，2 机甲，3 金币钻石，4 成就，5 礼包，6 抽奖
    public void OnButtonClick(int Group, int which)
    {
        if (Group != 0)
            return;
        CloseAll();
        if (which < 4)
        {
            m_ShopUIControler.InvokeOpenShop(which);
            return;
        }
        // Hiding m_Main is how Invoke_Back later knows that a panel is open.
        m_Main.SetActive(false);
        GameObject[] panels = { MedalUIControler.m_pIns.gameObject, GiftUIControler.m_pIns.gameObject, m_Slot };
        string[] titles = { GlobalText.Medal, GlobalText.Gift, GlobalText.Slot };
        panels[which - 4].SetActive(true);
        SetTitle(titles[which - 4]);
    }

    // 打开的界面都关掉（存档），回到地图；已经在地图上时回主菜单
    public void Invoke_Back()
    {
        AudioManager.PlaySound(AudioManager.BackFilePath);
        // If the map panel is already visible, no panel is open, so Back leaves the scene.
        if (m_Main.activeSelf)
        {
            Loading.Instance.ApplicationLoadLevel("MainMenu", 1);
            return;
        }
        CloseAll();
        m_Main.SetActive(true);
        MapUIControler.m_pIns.RefreshZoneName();
        AudioManager.Instance.PlayMusic(AudioManager.MenuBgMusicFilePath);
    }

    /// <summary>
    /// Relies on MedalUIControler.m_pIns and GiftUIControler.m_pIns already being set, and saves on
    /// every call.
    /// </summary>
    private void CloseAll()
    {
        m_ShopUIControler.gameObject.SetActive(false);
        MedalUIControler.m_pIns.gameObject.SetActive(false);
        GiftUIControler.m_pIns.gameObject.SetActive(false);
        m_Slot.SetActive(false);
        GameRunningData.Save();
    }
}
