/*
 * Builds the button text from the saved task: the task's Explain format gets the target street for
 * Level tasks or the target count otherwise, and the result is wrapped in either a finished
 * template or a progress template.
 */
using UnityEngine;

/// <summary>
/// 地图上的主线任务按钮：当前任务和进度，点击打开任务界面
/// </summary>
public class TaskButton : MonoBehaviour
{
    public UILabel m_Text;
    public GameObject m_TaskUI;

    public void Show()
    {
        Task task = TaskControler.LoadTask();
        TaskData data = DataManager.TaskData.GetObject(task.taskId);
        string explain = string.Format(data.Explain, data.Type.Equals("Level") ? DataManager.Levels.GetObject(data.ToLevel).StreetName : data.TargerCount.ToString());
        if (task.taskStatus == Task.TaskStatus.UnSubmit)
        {
            m_Text.text = string.Format(GlobalText.TaskButtonFinishedContent, explain);
        }
        else
        {
            // The progress template gets explain, current progress and target count as arguments 0
            // to 2.
            m_Text.text = string.Format(GlobalText.TaskButtonContent, explain, task.progress, data.TargerCount);
        }
    }

    void OnClick()
    {
        AudioManager.PlaySound(AudioManager.SelectFilePath);
        m_TaskUI.GetComponent<TaskUIController>().Invoke_OpenTask();
    }
}
