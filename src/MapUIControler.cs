/*
 * Controls the zone map screen, which has two modes switched by isTJLFlag: the normal map (level
 * Type 1) and the TJL map (level Type 2). Start finds the highest reachable zone for each mode:
 * MapMaxZone from the next level to play, and TJLMaxZone from the star count. It then sets the
 * flag and the two zone fields the wrong way round on purpose, because ChangeTJL swaps them and
 * flips the flag. As a result the screen opens in the mode of the last played level. Each zone
 * change rebuilds the street markers through InitLevelData and the title and background through
 * RefreshZoneName.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapUIControler : MonoBehaviour
{
	public static MapUIControler m_pIns;
    
    public int currZoneID;
    /// <summary>
    /// Holds the zone of the mode not on screen. ChangeTJL swaps it with currZoneID, so each mode
    /// returns to the zone it last showed.
    /// </summary>
    private int currZoneIDTemp;
	public Transform BG;
	
	public Transform TJLOnlyRoot;
	public Transform MapOnlyRoot;
	public Transform StreetRoot;
    public Transform Tips;
    public Transform TJLTips;
    public bool isTJLFlag = false;
    /// <summary>
    /// Upper bound used for the right button. ChangeTJL copies it from MapMaxZone or TJLMaxZone.
    /// </summary>
    private int MaxZone;
    private int MapMaxZone;
    private int TJLMaxZone;
    private int TJLStars;



    public GameObject leftButton;

    public GameObject rightButton;

    public GameObject Lock;

    public GameObject TJLLock;

    public GameObject TJLunLock;

    public TaskButton taskButton;

    /// <summary>
    /// TJL groups (level Id divided by 100) that already got a marker during the current
    /// InitLevelData pass.
    /// </summary>
    private List<int> levelsID = new List<int>();

    void Awake()
	{
        m_pIns = this;
        currZoneID = -1;
        currZoneIDTemp = -1;
		// TJL stays locked until CurrLevel reaches 4. OnClickChangeTJL checks the same threshold.
		if (GameRunningData.Instance.CurrLevel < 4)
		{
            TJLLock.SetActive(true);
            TJLunLock.SetActive(false);
		}
		else
		{
            TJLLock.SetActive(false);
            TJLunLock.SetActive(true);
		}
	}

    void Start()
    {
        // Zone of the next level to play. On the last level, where CurrLevel + 1 has no data, the
        // current level's zone is used instead.
        LevelData _data = DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel + 1);
        if (_data == null)
        {
            _data = DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel);
        }

        MapMaxZone = _data.ZoneId;

        // Each entry in TJLScore counts as one star.
        TJLStars = GameRunningData.Instance.TJLScore.Count;
        TJLMaxZone = 0;
        List<LevelData> _datas = new List<LevelData>();
        foreach (LevelData item in DataManager.Levels.Objects)
        {
            if (item.Type == 2)
                _datas.Add(item);
        }
        // TJLMaxZone becomes the highest zone among Type 2 levels whose OpenStars the player has
        // reached, plus one, so the next locked zone can be browsed and show its LockTip. For
        // example, with 5 stars and zones 1 and 2 needing 0 and 3 stars, the result is 3.
        foreach (LevelData item in _datas)
        {
            if (item.OpenStars <= TJLStars)
            {
                if (TJLMaxZone < item.ZoneId)
                    TJLMaxZone = item.ZoneId;
            }
            else
                continue;
        }
        TJLMaxZone++;

        LevelData _currLevelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
        // The flag and zones are set opposite to the wanted mode because ChangeTJL flips isTJLFlag
        // and swaps the two zone fields.
        if (_currLevelData != null && _currLevelData.Type == 2)
        {
            isTJLFlag = false;
            currZoneIDTemp = TJLMaxZone - 1;
            currZoneID = MapMaxZone;
        }
        else
        {
            isTJLFlag = true;
            currZoneID = TJLMaxZone - 1;
            currZoneIDTemp = MapMaxZone;
        }
        // The cap is applied only after the starting TJL zone has been taken from the uncapped
        // value.
        if (TJLMaxZone > 4)
            TJLMaxZone = 4;
        ChangeTJL();
        taskButton.Show();
    }

    public void InitLevelData(int ZoneId)
    {
        List<LevelData> _temps = new List<LevelData>();
        foreach (LevelData item in DataManager.Levels.Objects)
        {
            //如果大类达标 小类做比较
            if (item.Type == (isTJLFlag ? 2 : 1))
            {
                if (item.ZoneId == ZoneId)
                    _temps.Add(item);
            }
        }

        // Old markers are destroyed before new ones are borrowed from the pool.
        StreetRoot.DestroyAllChild();

        if (isTJLFlag)
        {
            TJLTips.SetChildActive(currZoneID + "");
        }
        else
        {
            Tips.SetChildActive(currZoneID + "");
        }
        RefreshZoneName();

        string _Effect = null;
        int i = 1;
        int maxMapId = -1;
        if (isTJLFlag)
        {
            _Effect = PoolManager.TJL_TargetEffectFilePath;
            // In TJL mode, maxMapId starts one below the zone's first group (Id / 100). It is
            // raised to the highest group with any entry in TJLScore, and groups up to maxMapId +
            // 1 get markers. For example, with Ids 301 to 305 and 401 to 405 and a score for 302,
            // maxMapId is 3, so groups 3 and 4 are shown.
            maxMapId = (_temps[0].Id / 100) - 1;

            foreach (LevelData item in _temps)
            {
                if (GameRunningData.Instance.TJLScore.Contains(item.Id))
                {
                    if (maxMapId < (item.Id / 100))
                    {
                        maxMapId = item.Id / 100;
                    }
                }
            }

            // A zone whose first level needs more stars than the player has shows only the lock
            // tip, and no markers are built.
            if (_temps[0].OpenStars > TJLStars)
            {
                TJLOnlyRoot.Find("LockTip").gameObject.SetActive(true);
                TJLOnlyRoot.Find("LockTip").GetComponent<UILabel>().text = string.Format(GlobalText.TJLLockTip, _temps[0].OpenStars);
                return;
            }
            else
            {
                TJLOnlyRoot.Find("LockTip").gameObject.SetActive(false);
            }
        }
        else
        {
            _Effect = PoolManager.Map_TargetEffectFilePath;
            // Normal map markers run up to CurrLevel + 1, the next level to play.
            maxMapId = GameRunningData.Instance.CurrLevel;
        }


        levelsID.Clear();
        foreach (LevelData item in _temps)
        {
            // Counts the scored levels in this marker's TJL group. It stays 0 on the normal map.
            int _temp = 0;
            if (!isTJLFlag)
            {
                if (item.Id > GameRunningData.Instance.CurrLevel + 1)
                    continue;
            }
            else
            {
                if (item.Id / 100 > maxMapId + 1)
                    continue;
                // One marker per TJL group, named by the group number and placed at the first
                // level of that group in data order.
                if (levelsID.Contains(item.Id / 100))
                    continue;
                foreach (int _tjlid in GameRunningData.Instance.TJLScore)
                {
                    if (_tjlid / 100 == item.Id / 100)
                        _temp++;
                }
                levelsID.Add(item.Id / 100);
            }

            Transform _item = PoolManager.Instance.BorrowResource(_Effect).transform;
            _item.name = isTJLFlag ? (item.Id / 100).ToString() : item.Id + "";
            StreetRoot.AttachChild(_item.transform);
            _item.localPosition = new Vector3(item.StreetLocX, item.StreetLocY);
            // i is the 1-based position among the markers created in this pass.
            _item.GetComponent<StreetItem>().Init(item.Id, _temp, maxMapId + 1, i);
            i++;
        }
    }

    public void RefreshZoneName()
    {
        // -1 means no zone has been chosen yet, so nothing is drawn.
        if (currZoneID == -1) return;
        LevelData _temp = null;
        // The first level of the current mode's Type in this zone supplies the zone name.
        foreach (LevelData item in DataManager.Levels.Objects)
        {
            if (item.ZoneId == currZoneID)
            {
                if (item.Type == (isTJLFlag ? 2 : 1))
                {
                    _temp = item;
                    break;
                }
            }
        }
        string _BGFilePath = string.Empty;
        if (isTJLFlag)
        {
            TJLOnlyRoot.Find("Title").GetComponent<UILabel>().text = _temp.ZoneName;
            TJLOnlyRoot.Find("Title2").GetComponent<UILabel>().text = string.Format(GlobalText.TJLTitle, Util.NumToString(_temp.ZoneId));
            GameUIControler.SetTitle(GlobalText.TJL);
            // Background prefab paths end with the zone number, for example TJLBG3 or map3 for
            // zone 3.
            _BGFilePath = "Prefab/Scene/Map/TJLBG" + currZoneID;
        }
        else
        {
            GameUIControler.SetTitle(_temp.ZoneName);
            _BGFilePath = "Prefab/Scene/Map/map" + currZoneID;
        }

        BG.DestroyAllChild();
        Transform _item = PoolManager.Instance.BorrowResource(_BGFilePath).transform;
        BG.AttachChild(_item.transform);
        _item.localPosition = Vector3.zero;
    }





    public void LeftOnClick()
    {
        // There is no bounds check here. LeftRightRefresh hides whichever button would leave the
        // range 1 to MaxZone.
        currZoneID--;
        LeftRightRefresh();
        InitLevelData(currZoneID);
    }

    public void RightOnClick()
    {
        currZoneID++;
        LeftRightRefresh();
        InitLevelData(currZoneID);
    }

    private void LeftRightRefresh()
    {
        rightButton.SetActive(currZoneID < MaxZone);
        leftButton.SetActive(currZoneID > 1);
    }

    public void OnClickChangeTJL()
    {
        if (GameRunningData.Instance.CurrLevel < 4)
        {
            SimpleDialog.Instance.ShowTips(GlobalText.TJLTips);
        }
        else
        {
            ChangeTJL();
        }
    }

    private void ChangeTJL()
    {
        // The other mode's zone is swapped in before the flag flips.
        int _temp = currZoneIDTemp;
        currZoneIDTemp = currZoneID;
        currZoneID = _temp;
        isTJLFlag = !isTJLFlag;
        TJLOnlyRoot.gameObject.SetActive(isTJLFlag);
        MapOnlyRoot.gameObject.SetActive(!isTJLFlag);

        if (isTJLFlag)
        {
            MaxZone = TJLMaxZone;
            // A TJL zone of -1 falls back to zone 1.
            if (currZoneID == -1) currZoneID = 1;
            RefreshTJLSize();
            TJLOnlyRoot.Find("StarsSize").GetComponent<UILabel>().text = "X" + TJLStars;
        }
        else
        {
            MaxZone = MapMaxZone;
            // Switching to the normal map resets LevelId to 1.
            GameRunningData.Instance.LevelId = 1;
        }

        // Button visibility follows the same bounds that LeftRightRefresh uses.
        if (currZoneID <= 1)
        {
            leftButton.SetActive(false);
        }
        else
        {
            leftButton.SetActive(true);
        }

        if (currZoneID >= MaxZone)
        {
            rightButton.SetActive(false);
        }
        else
        {
            rightButton.SetActive(true);
        }

        InitLevelData(currZoneID);


        taskButton.Show();
    }

    public void RefreshTJLSize()
    {
        TJLOnlyRoot.Find("TJLSize").GetComponent<UILabel>().text = "X" + GameRunningData.Instance.TJLSize;
		// Also updates the count shown on the quest panel.
		GameUIControler.m_pIns.m_QuestTJLUIControler.RefreshTJLSize();
    }
}
