/// <summary>
/// 主线任务（TaskData 表，Id 从 1 起按顺序）
/// Type：Level 通关 ToLevel；Kill 击杀 TargetParam 号僵尸（0 为任意）；Eradicate 在 ToLevel 关击杀；UpGrade 升级（TargetParam 见 Task_Type）
/// </summary>
public class TaskData
{
    public int Id;
    public string Type;
    public string Explain;
    public int ToLevel;
    public string TargetParam;
    public int TargerCount;
    public int RewardGold;
    public int RewardGems;
    public string TaskBefore;
    public string TaskAfter;
}
