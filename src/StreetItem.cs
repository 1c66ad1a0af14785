/*
 * Fills one street entry from LevelData and sets its lock and current markers by comparing it with
 * maxId; a click either shows an unlock tip naming the previous level or passes a level to the
 * main-line or ghost quest screen.
 */
using UnityEngine;

/// <summary>
/// 地图上的一条街：主线为一个关卡（星数来自 LevelScore），幽灵模式为一张地图（星数为通过的难度数）；
/// 超过已开放的关卡（maxId）时锁定；点击打开关卡信息
/// </summary>
public class StreetItem : MonoBehaviour
{
    public UILabel m_Index;
    public UILabel m_Name;
    public UILabel m_Stars;
    public GameObject m_Lock;
    public GameObject m_Current;

    private LevelData levelData;
    private int stars;
    private bool isTJL;
    private bool isLock;

    public void Init(int levelId, int stars, int maxId, int index)
    {
        levelData = DataManager.Levels.GetObject(levelId);
        isTJL = levelData.Type == 2;
        if (!isTJL)
        {
            // For main levels the stars argument is replaced by the saved score, and TryGetValue
            // sets 0 when the level has none.
            GameRunningData.Instance.LevelScore.TryGetValue(levelId, out stars);
        }
        this.stars = stars;
        // Ghost-mode ids are compared per map: levelId 305 becomes 3, so it is locked while maxId
        // is below 3.
        int id = isTJL ? levelId / 100 : levelId;
        isLock = id > maxId;

        m_Index.text = index.ToString();
        m_Name.text = levelData.StreetName;
        m_Stars.text = stars.ToString();
        m_Lock.SetActive(isLock);
        m_Current.SetActive(id == maxId);
    }

    void OnClick()
    {
        if (isLock)
        {
            // The previous level is Id - 100 in ghost mode and Id - 1 otherwise; the tip names its
            // zone and street.
            LevelData last = DataManager.Levels.GetObject(levelData.Id - (isTJL ? 100 : 1));
            SimpleDialog.Instance.ShowTips(string.Format(GlobalText.UnlockWeaponTip, last.ZoneId, last.StreetName));
            return;
        }
        AudioManager.PlaySound(AudioManager.SelectFilePath);
        if (isTJL)
        {
            // 幽灵模式打下一个难度，全部通过后打最后一个
            LevelData next = DataManager.Levels.GetObject(levelData.Id + stars) ?? DataManager.Levels.GetObject(levelData.Id + stars - 1);
            GameUIControler.m_pIns.m_QuestTJLUIControler.InitData(next);
        }
        else
        {
            GameUIControler.m_pIns.m_QuestUIControler.InitData(levelData);
        }
    }
}
