/*
 * Level information popup. InitData stores the LevelData and fills the labels: the street name
 * (prefixed with the zone name in challenge mode), the objective, recommended and current fighting
 * power, item counts and ticket count. OnStartClick spends a ticket in challenge mode, saves the
 * level ID and loads the Battle scene.
 */
using UnityEngine;

/// <summary>
/// 关卡信息面板（主线、幽灵模式各一个）：街名、任务目标、推荐战斗力、带进战斗的道具，开始进入战斗；
/// 幽灵模式每次进入消耗一张挑战券，没有挑战券时打开挑战券礼包
/// </summary>
public class QuestUIControler : MonoBehaviour
{
    public bool isTJL;
    public UILabel m_Name;
    public UILabel m_Quest;
    public UILabel m_Fighting;
    public UILabel m_MyFighting;
    public UILabel m_Medical;
    public UILabel m_Grenades;
    public UILabel m_TJLSize;

    private LevelData _levelData;

    public void InitData(LevelData levelData)
    {
        _levelData = levelData;
        gameObject.SetActive(true);
        m_Name.text = isTJL ? levelData.ZoneName + " " + levelData.StreetName : levelData.StreetName;

        // Kill is the default format for any other objective type, including "Kill" itself.
        string format = GlobalText.TargetKill;
        switch (levelData.QuestObjectiveType)
        {
            case "Survive": format = GlobalText.TargetSurvive; break;
            case "Escape": format = GlobalText.TargetEscape; break;
            case "Boss": format = GlobalText.TargetBoss; break;
        }
        string[] targets = levelData.QuestObjectiveTarget.Split(',');
        // Only the last comma-separated target is shown; for example, "10,20,30" with the Kill
        // format shows 30.
        m_Quest.text = string.Format(format, targets[targets.Length - 1]);
        m_Fighting.text = levelData.RecommendedFighting.ToString();
        m_MyFighting.text = FightingControler.GetAllFighting().ToString();
        RefreshDaojv();
        RefreshTJLSize();
    }

    public void RefreshDaojv()
    {
        m_Medical.text = "X" + GameRunningData.Instance.MedicalCount;
        m_Grenades.text = "X" + GameRunningData.Instance.GrenadesCount;
    }

    public void RefreshTJLSize()
    {
        m_TJLSize.text = "X" + GameRunningData.Instance.TJLSize;
    }

    public void OnStartClick()
    {
        if (isTJL)
        {
            // With no ticket, the ticket gift opens and the battle does not start.
            if (GameRunningData.Instance.TJLSize <= 0)
            {
                GiftUIControl.Instance.ShowFUB();
                return;
            }
            GameRunningData.Instance.TJLSize--;
        }
        AudioManager.PlaySound(AudioManager.SelectFilePath);
        GameRunningData.Instance.LevelId = _levelData.Id;
        // Saved before loading so the Battle scene reads this LevelId and the spent ticket is
        // stored.
        GameRunningData.Save();
        CollectInfoManager.LevelStart(new string[] { _levelData.Id.ToString() });
        Loading.Instance.ApplicationLoadLevel("Battle", 1);
    }

    public void OnCloseClick()
    {
        gameObject.SetActive(false);
    }
}
