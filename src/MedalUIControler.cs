/*
 * Builds the achievement and daily task lists for the medal screen and pays out their rewards.
 * MedalControler compares counters in GameRunningData with each entry's Target. It marks finished
 * entries with Progress -100 and lists them ahead of unfinished ones. MedalUIControler shows one
 * of two panels, fills it with one AchievementItem per entry through a coroutine, and updates the
 * badge counts on its tab buttons. AchievementItem.OnReceive records the id as received, grants
 * gold or gems, and sets the static RefreshFlag so the open panel rebuilds on the next Update.
 * PriceIcon displays the gold, gem and money amounts of a PriceItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region AchievementItem.cs

public class AchievementItem : MonoBehaviour {

    public AchievementData _achievementData;

    public GameObject _ReceiveButton;

    public GameObject _ProgressGameObject;

    public PriceIcon _Price;

    public UILabel _Explain;

    public UILabel _Title;

    /// <summary>
    /// Decides which received list OnReceive writes the id to.
    /// </summary>
    public MedalPanel _type = MedalPanel.ACHIEVEMENT;

    public void InitData(AchievementData _achData,MedalPanel type)
    {
        _type = type;
        _achievementData = _achData;
        RefreshUI();
    }

    private void RefreshUI()
    {
        // Progress -100 is the value MedalControler sets for a finished entry that can be claimed.
        // Any other value is the current count.
        int _progress = _achievementData.Progress;
        int _target = _achievementData.Target;

        // Explanations containing a {0} slot get the target number filled in.
        if (_achievementData.Explain.Contains("{0}"))
        {
            _Explain.text = string.Format(_achievementData.Explain, _target);
        }
        else
        {
            _Explain.text = _achievementData.Explain;
        }

        _Title.text = _achievementData.Name;

        // A claimable entry shows the receive button and hides the progress counter; an unfinished
        // one does the reverse.
        _ReceiveButton.SetActive(_progress == -100);
        _ProgressGameObject.SetActive(_progress != -100);
        if (_progress == -100)
        {
            // The collider follows the layout: 620 wide centred at x -15 for a claimable entry,
            // and 770 wide centred at x 75 otherwise.
            this.GetComponent<BoxCollider2D>().size = new Vector2(600 + 20, 110f);
            this.GetComponent<BoxCollider2D>().center = new Vector2(-15, 0);
        }
        else
        {
            this.GetComponent<BoxCollider2D>().size = new Vector2(600+170, 110f);
            this.GetComponent<BoxCollider2D>().center = new Vector2(75, 0);
        }

        if (_progress != -100)
        {
            // Progress is split across two labels. For example, 3 of 10 shows Text as 3 and Target
            // as /10.
            for (int i = 0; i < _ProgressGameObject.transform.childCount; i++)
            {

                Transform _temp = _ProgressGameObject.transform.GetChild(i);

                if (_temp.name.Equals("Target"))
                {
                    _temp.GetComponent<UILabel>().text = "/" + _target;
                }
                else if (_temp.name.Equals("Text"))
                {
                    _temp.GetComponent<UILabel>().text = _progress + "";
                }
                
            }

        }
        // Money is passed as 0, so PriceIcon hides any money label for these rewards.
        _Price.UpdatePrice(new PriceItem(_achievementData.RewardGold, _achievementData.RewardGems, 0));
    }

    public void OnReceive()
    {
        // Once the id is in the received list, both list builders skip it, so the entry drops out
        // of the next rebuild.
        switch (_type)
        { 
            case MedalPanel.ACHIEVEMENT:
                GameRunningData.Instance.ReceivedAchievement.Add(_achievementData.Id);
                CollectInfoManager.AchievementSuccess(_achievementData.Id.ToString());
                break;
            case MedalPanel.DAILY:
                GameRunningData.Instance.ReceivedDaily.Add(_achievementData.Id);
                CollectInfoManager.DailySuccess(_achievementData.Id.ToString());
                break;
        
        }

        // Gold is paid when RewardGold is positive, and gems only otherwise. An entry with both
        // rewards therefore grants only the gold.
        if (_achievementData.RewardGold > 0)
        {
            AudioManager.PlaySound(AudioManager.GainGoldFilePath);
            Util.GetItem(Item_Type.Gold, 0, _achievementData.RewardGold, true);
            FightingControler.AddBaseFightingByGold(_achievementData.RewardGold);
            FightingControler.ShowChangeDialog();
        }
        else
        {			
            AudioManager.PlaySound(AudioManager.GainGemsFilePath);
            Util.GetItem(Item_Type.Gem, 0, _achievementData.RewardGems, true);
            FightingControler.AddBaseFightingByGem(_achievementData.RewardGems);
            FightingControler.ShowChangeDialog();
        }


        MedalUIControler.m_pIns.RefreshGoldAndGem();
        // Makes MedalUIControler.Update rebuild the open panel on its next frame.
        MedalUIControler.RefreshFlag = true;
    }

}
#endregion

#region MedalControler.cs

public class MedalControler
{
    /// <summary>
    /// Reads achievements in data order and treats each run of equal Category as one group.
    /// Received entries are skipped. Finished ones go to the result with Progress -100. The first
    /// unfinished entry of a group is kept with its current value, and the rest of that group is
    /// skipped. For example, with kill targets 10, 50 and 100, the first one received and 60 kills,
    /// 50 is claimable and 100 shows 60.
    /// </summary>
    public static List<AchievementData> GetAllAchievementDataShouldShow()
    {
        List<AchievementData> _result = new List<AchievementData>();
        List<AchievementData> _IsDoingList = new List<AchievementData>();

        List<AchievementData> _datas = DataManager.Achievements.Objects;

        int _currCategory = -1;
        bool _isDoing = false;
        //循环遍历从一级成就开始每个成就删除掉已激活成就
        for (int i = 0; i < _datas.Count; i++)
        {
            AchievementData _data = _datas[i];
            {
                if (GameRunningData.Instance.ReceivedAchievement.Contains(_data.Id))
                {
                    continue;
                }
                //非一级成就不管完成与否 遍历到它已经都完成了
                if (_currCategory == _data.Category)
                {
                    //这行成就已经被处理过了
                    if (_isDoing)
                    {
                        continue;
                    }
                }
                else
                {
                    _isDoing = false;
                    _currCategory = _data.Category;
                }

                //根据成就类型赋值
                int _temp = 0;
                switch ((AchievementType)_data.Category)
                {
                    case AchievementType.Kill:
                        _temp = GameRunningData.Instance.AchievementKill;
                        break;
                    case AchievementType.Boss:
                        _temp = GameRunningData.Instance.AchievementBoss;
                        break;
                    case AchievementType.PlayTime:
                        // Truncated after dividing by 60, so a value of 150 counts as 2.
                        _temp = (int)(GameRunningData.Instance.AchievementPlayTime / 60);
                        break;
                    case AchievementType.Day:
                        _temp = GameRunningData.Instance.CurrLevel;
                        break;
                    case AchievementType.WeaponOwn:
                        _temp = GameRunningData.Instance.WeaponsBuyFlag.Count;
                        break;
                    case AchievementType.WeaponUpgrades:
                        _temp = GameRunningData.Instance.AchievementWeaponUpgrades;
                        break;
                    case AchievementType.HeroUpgrades:
                        _temp = GameRunningData.Instance.AchievementHeroUpgrades;
                        break;
                }

                // Unfinished entries go to a separate list that is appended after every finished
                // entry.
                if (_temp < _data.Target)//判断成就是否完成
                {
                    _data.Progress = _temp;
                    _isDoing = true;
                    //未完成成就最后放入列表
                    _IsDoingList.Add(_data);
                    continue;
                }
                else
                {
                    //应该显示的成就数据
                    _data.Progress = -100;
                    _result.Add(_data);
                }
            }
        }

        foreach (AchievementData item in _IsDoingList)
        {
            _result.Add(item);
        }
        return _result;
    }

    public static void RefreshDailyData()
    {
        Dictionary<int, int> _data = new Dictionary<int, int>();
        // Picks one task id from each of five disjoint ranges: 1 to 4, 5 to 7, 8 to 10, 11 to 13
        // and 14 to 16 (Random.Range excludes its integer upper bound), so keys never collide.
        // Each value is the counter at refresh time, so progress counts only what happens
        // afterwards. Tasks 8 to 10 start at 0. The received list is cleared so the new tasks can
        // be claimed.
        _data.Add(UnityEngine.Random.Range(1,5), GameRunningData.Instance.AchievementKill);
        _data.Add(UnityEngine.Random.Range(5,8), GameRunningData.Instance.CurrLevel);
        _data.Add(UnityEngine.Random.Range(8,11), 0);
        _data.Add(UnityEngine.Random.Range(11,14), GameRunningData.Instance.AchievementWeaponUpgrades);
        _data.Add(UnityEngine.Random.Range(14,17), GameRunningData.Instance.AchievementHeroUpgrades);
        GameRunningData.Instance.DailyTask = _data;
        GameRunningData.Instance.ReceivedDaily.Clear();
    }

    public static List<DailyData> GetAllDailyDataShouldShow()
    {
        List<DailyData> _IsDoing = new List<DailyData>();
        List<DailyData> _Result = new List<DailyData>();

        //遍历每条任务
        foreach (KeyValuePair<int, int> item  in GameRunningData.Instance.DailyTask )
        {
            if (GameRunningData.Instance.ReceivedDaily.Contains(item.Key))
            {
                continue;
            }

            // Progress is the current counter minus the stored baseline, except for ids 8 to 10,
            // where the stored value is itself the progress.
            DailyData _data = DataManager.DailyDatas.GetObject(item.Key);
            int _currValue = 0;

            if (_data.Id >= 1 && _data.Id <= 4)
            {
                _currValue = GameRunningData.Instance.AchievementKill - item.Value;
            }
            else if (_data.Id >= 5 && _data.Id <= 7)
            {
                _currValue = GameRunningData.Instance.CurrLevel - item.Value;
            }
            else if (_data.Id >= 8 && _data.Id <= 10)
            {
                _currValue = item.Value;
            }
            else if (_data.Id >= 11 && _data.Id <= 13)
            {
                _currValue = GameRunningData.Instance.AchievementWeaponUpgrades - item.Value;
            }
            else if (_data.Id >= 14 && _data.Id <= 16)
            {
                _currValue = GameRunningData.Instance.AchievementHeroUpgrades - item.Value;
            }

            // Same ordering rule as achievements: entries with Progress -100 first, then
            // unfinished ones with their current value.
            if (_currValue < _data.Target)
            {
                _data.Progress = _currValue;
                _IsDoing.Add(_data);
                continue;
            }
            else
            {
                _data.Progress = -100;
                _Result.Add(_data);
            }
        }
        for (int i = 0; i < _IsDoing.Count; i++)
        {
            _Result.Add(_IsDoing[i]);
        }
        return _Result;
    }
}

#endregion

#region MedalUIControler.cs

public class MedalUIControler : MonoBehaviour
{
    public static MedalUIControler m_pIns;

    /// <summary>
    /// Starts as ACHIEVEMENT, but OnEnable first sets it to DAILY so that ShowPanelACHIEVEMENT does
    /// not return early.
    /// </summary>
    private MedalPanel CurrPanel = MedalPanel.ACHIEVEMENT;

    public UIPanel m_Panel1;

    public UIPanel m_Panel2;

    public UILabel m_Button1Point;

	public UILabel m_Button2Point;

    public Transform UIAchievementGridparent;

    public Transform UIGridDailyparent;

    public GameObject DailyEmptyTip;

    /// <summary>
    /// Static so AchievementItem and the tab handlers can request a rebuild. Update clears it after
    /// starting one.
    /// </summary>
    public static bool RefreshFlag = false;

    private List<AchievementData> _Achievements = new List<AchievementData>();

    private List<DailyData> _Dailys = new List<DailyData>();

    void Awake()
    {
        m_pIns = this;
        // The object starts inactive. OnEnable runs each time it is shown and resets the view to
        // the achievement tab.
        gameObject.SetActive(false);
        RefreshFlag = false;
    }

    void Update()
    {
        if (RefreshFlag)
        {
            // Stops a fill still in progress, so an earlier pass cannot keep adding items after
            // the grid is cleared.
            StopAllCoroutines();
            StartCoroutine(InitData());
            RefreshFlag = false;
        }
    }

    void OnEnable()
    {
        CurrPanel = MedalPanel.DAILY;
        ShowPanelACHIEVEMENT();
        RefreshPromptSystem();
        // Subscribed while enabled and removed in OnDisable, so tab clicks reach this screen only
        // while it is visible.
        MainButton.OnGroupButtonClick += OnButtonClick;
    }

    void OnDisable()
    {
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    public void OnButtonClick(int Group, int which)
    {
        // Only group 1 belongs to this screen: button 0 is the achievement tab and button 1 the
        // daily tab.
        if (Group != 1)
            return;
        switch (which)
        {
            case 0:
                ShowPanelACHIEVEMENT();
                break;
            case 1:
                ShowPanelDAILY();
                break;
        }
    }

    /// <summary>
    /// Rebuilds the current panel's grid one item every 0.1 seconds, placing item n (counting from
    /// 0) at y -110n. The daily panel shows DailyEmptyTip when no tasks are left.
    /// </summary>
    IEnumerator InitData()
    {
        switch (CurrPanel)
        {
            case MedalPanel.ACHIEVEMENT:
                _Achievements = MedalControler.GetAllAchievementDataShouldShow();
                UIAchievementGridparent.DestroyAllChild();
                for (int i = 0; i < _Achievements.Count; i++)
                {
                    Transform _AchievementsItemPrefab = PoolManager.Instance.BorrowResource(PoolManager.AchievementItemFilePath).transform;
                    UIAchievementGridparent.AttachChild(_AchievementsItemPrefab.transform);
                    AchievementItem _AchievementsItem = _AchievementsItemPrefab.GetComponent<AchievementItem>();
                    _AchievementsItem.InitData(_Achievements[i], MedalPanel.ACHIEVEMENT);
                    _AchievementsItem.transform.localPosition = new Vector3(0, -110 * i, 0);
                    yield return new WaitForSeconds(0.1f);
                }
                break;
            case MedalPanel.DAILY:
                _Dailys = MedalControler.GetAllDailyDataShouldShow();
                UIGridDailyparent.DestroyAllChild();
                DailyEmptyTip.SetActive(_Dailys.Count == 0);
                for (int i = 0; i < _Dailys.Count; i++)
                {
                    Transform _AchievementsItemPrefab = PoolManager.Instance.BorrowResource(PoolManager.AchievementItemFilePath).transform;
                    UIGridDailyparent.AttachChild(_AchievementsItemPrefab.transform);
                    AchievementItem _AchievementsItem = _AchievementsItemPrefab.GetComponent<AchievementItem>();
                    _AchievementsItem.InitData(_Dailys[i] , MedalPanel.DAILY);
                    _AchievementsItem.transform.localPosition = new Vector3(0, -110 * i, 0);
                    yield return new WaitForSeconds(0.1f);
                }
                break;
        }
    }

    public void ShowPanelACHIEVEMENT()
    {
        if (CurrPanel == MedalPanel.ACHIEVEMENT)
            return;
        HidePanel(MedalPanel.DAILY);
        m_Panel1.gameObject.SetActive(true);
        CurrPanel = MedalPanel.ACHIEVEMENT;

        RefreshFlag = true;
    }

    public void ShowPanelDAILY()
    {
        // Guide zone 9 is tried every time the daily tab is pressed, even if it is already open.
        // The guide object is hidden again when StartGuideZoneByID returns false.
        GuideUIControler.m_pIns.gameObject.SetActive(true);
        if (!GuideUIControler.m_pIns.StartGuideZoneByID(9))
        {
            GuideUIControler.m_pIns.gameObject.SetActive(false);
        }

        if (CurrPanel == MedalPanel.DAILY)
            return;
        // Hiding the other panel also destroys its items, so returning to it always rebuilds.
        HidePanel(MedalPanel.ACHIEVEMENT);
        m_Panel2.gameObject.SetActive(true);
        CurrPanel = MedalPanel.DAILY;
        RefreshFlag = true;
    }

    private void HidePanel( MedalPanel flag)
    {
        switch (flag)
        { 
            case MedalPanel.ACHIEVEMENT:
                m_Panel1.gameObject.SetActive(false);
                UIAchievementGridparent.DestroyAllChild();
                break;
            case MedalPanel.DAILY:
                m_Panel2.gameObject.SetActive(false);
                UIGridDailyparent.DestroyAllChild();
                break;
        }
    }

    public void Invoke_ShowMedal()
    {
        GuideUIControler.m_pIns.gameObject.SetActive(true);
        if (!GuideUIControler.m_pIns.StartGuideZoneByID(8))
        {
            GuideUIControler.m_pIns.gameObject.SetActive(false);
        }
    }

    public void RefreshGoldAndGem()
    {
        GameUIControler.m_pIns.RefreshGoldAndGem();
        RefreshPromptSystem();
    }

    private void RefreshPromptSystem()
    {
        int _AchievementCount = 0;
        // Builds both lists again just to count claimable entries. Each count becomes the badge on
        // its tab button, hidden at 0.
        List<AchievementData> _datas = MedalControler.GetAllAchievementDataShouldShow();
        foreach (AchievementData item in _datas)
        {
            if (item.Progress == -100)
                _AchievementCount++;
        }

        int _dailyCount = 0;
        List<DailyData> _datas2 = MedalControler.GetAllDailyDataShouldShow();
        foreach (DailyData item in _datas2)
        {
            if (item.Progress == -100)
                _dailyCount++;
        }

        m_Button1Point.gameObject.SetActive(_AchievementCount > 0);
        m_Button1Point.text = _AchievementCount.ToString();

        m_Button2Point.gameObject.SetActive(_dailyCount > 0);
        m_Button2Point.text = _dailyCount.ToString();
    } 
}

#endregion

#region PriceIcon.cs

public class PriceIcon : MonoBehaviour
{
    public UILabel goldLabel;
    public UILabel gemLabel;
    public UILabel moneyLabel;

	/// <summary>
	/// Shows the player's current totals and leaves label visibility unchanged.
	/// </summary>
	public void UpdatePrice()
	{
		goldLabel.text = GameRunningData.Instance.GoldSize.ToString();
		gemLabel.text = GameRunningData.Instance.GemSize.ToString();
	}

    public void UpdatePrice(PriceItem _price)
    {
		// Each label is hidden when its amount is zero or less, but its text is still updated.
		goldLabel.gameObject.SetActive(_price.GoldSize > 0);
		gemLabel.gameObject.SetActive(_price.GemSize > 0);
        goldLabel.text = _price.GoldSize.ToString();
		gemLabel.text = _price.GemSize.ToString();

        // moneyLabel may be unset; then only the gold and gem labels change.
        if (moneyLabel != null)
        {
            moneyLabel.gameObject.SetActive(_price.Money > 0);
            moneyLabel.text = _price.Money.ToString();			
        }
    }

    public void Hide()
    {
        transform.SetChildActive("");
    }
}

[System.Serializable]
public class PriceItem
{
    public int GoldSize;

    public int GemSize;

    public float Money;

    public PriceItem(int goldSize, int gemSize, float moneySize)
    {
        GoldSize = goldSize;
        GemSize = gemSize;
        Money = moneySize;
    }
}
#endregion
