/// <summary>
/// 当前主线任务的进度（存档见 TaskControler）
/// </summary>
public class Task
{
    public enum TaskStatus
    {
        UnFinish,   // 进行中
        UnSubmit,   // 已完成，未领奖
    }

    public int taskId;
    public int progress;
    public TaskStatus taskStatus;
}
