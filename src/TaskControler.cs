/*
 * Keeps one main-line task in saved data under TaskId, TaskProgress, TaskStatus and TaskSubmitted.
 * Each event handler reloads the task, matches it against its TaskData row and adds progress;
 * AddProgress caps the progress at the target, switches the status to UnSubmit and saves. Level
 * tasks are checked whenever the task is loaded instead, so LoadTask itself may write.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// 主线任务：当前任务及进度存在 PlayerPrefs，随击杀/升级/通关推进
/// </summary>
public static class TaskControler
{
    public static Task LoadTask()
    {
        Task task = new Task();
        // With nothing saved, the task is id 1 at progress 0 with status UnFinish.
        task.taskId = GameRunningData.LoadData("TaskId", 1);
        task.progress = GameRunningData.LoadData("TaskProgress", 0);
        task.taskStatus = (Task.TaskStatus)GameRunningData.LoadData("TaskStatus", 0);

        // 通关任务在读取时检查
        TaskData data = DataManager.TaskData.GetObject(task.taskId);
        if (task.taskStatus == Task.TaskStatus.UnFinish && data.Type.Equals("Level") && GameRunningData.Instance.CurrLevel >= data.ToLevel)
            AddProgress(task, data, data.TargerCount);
        return task;
    }

    public static void SaveTask(Task task)
    {
        // 领奖时任务从“待领奖”回到“进行中”：记下领过奖的任务，它不会再完成一次
        if (task.taskStatus == Task.TaskStatus.UnFinish && GameRunningData.LoadData("TaskId", 1) == task.taskId
            && GameRunningData.LoadData("TaskStatus", 0) == (int)Task.TaskStatus.UnSubmit)
            GameRunningData.SaveData("TaskSubmitted", task.taskId);
        GameRunningData.SaveData("TaskId", task.taskId);
        GameRunningData.SaveData("TaskProgress", task.progress);
        GameRunningData.SaveData("TaskStatus", (int)task.taskStatus);
    }

    public static void TypeKill(int zombieId)
    {
        Task task = LoadTask();
        TaskData data = DataManager.TaskData.GetObject(task.taskId);
        // Kill tasks with TargetParam "0" count any zombie; Eradicate tasks count every kill made
        // while playing level ToLevel.
        if ((data.Type.Equals("Kill") && (data.TargetParam.Equals("0") || data.TargetParam.Equals(zombieId.ToString())))
            || (data.Type.Equals("Eradicate") && GameRunningData.Instance.LevelId == data.ToLevel))
            AddProgress(task, data, 1);
    }

    /// <summary>
    /// type：1 武器，2 角色/机甲（Task_Type.Upgrade）
    /// </summary>
    public static void TypeUpgrade(int type, int times)
    {
        Task task = LoadTask();
        TaskData data = DataManager.TaskData.GetObject(task.taskId);
        // The type is compared as text, e.g. TypeUpgrade(2, 3) adds 3 to an UpGrade task whose
        // TargetParam is "2".
        if (data.Type.Equals("UpGrade") && data.TargetParam.Equals(type.ToString()))
            AddProgress(task, data, times);
    }

    private static void AddProgress(Task task, TaskData data, int count)
    {
        // A task waiting for its reward, or one already recorded in TaskSubmitted, gains no more
        // progress.
        if (task.taskStatus != Task.TaskStatus.UnFinish || GameRunningData.LoadData("TaskSubmitted", 0) == task.taskId)
            return;
        // Example: progress 8 plus count 5 against target 10 gives 10, which marks the task
        // UnSubmit.
        task.progress = Mathf.Min(task.progress + count, data.TargerCount);
        if (task.progress >= data.TargerCount)
            task.taskStatus = Task.TaskStatus.UnSubmit;
        SaveTask(task);
    }

    /// <summary>
    /// 任务是否可以接：通关任务的关卡还没通过，其他任务的关卡已经开放
    /// </summary>
    public static bool IsTaskCanAchieve(int taskId)
    {
        TaskData data = DataManager.TaskData.GetObject(taskId);
        if (data == null)
            return false;
        int currLevel = GameRunningData.Instance.CurrLevel;
        // With CurrLevel 5, a Level task for level 6 is open and one for level 5 is not; any other
        // task is open up to ToLevel 6.
        return data.Type.Equals("Level") ? data.ToLevel > currLevel : data.ToLevel <= currLevel + 1;
    }

    /// <summary>
    /// 去升级武器：打开商店的武器页，选中第一件装备的武器
    /// </summary>
    public static void UpGradeWeapon()
    {
        // Takes the first filled weapon slot; when there is none, weapon id 1 is preselected.
        BattleWeapon weapon = GameRunningData.Instance.Weapons.FirstOrDefault(w => w != null && w.WeaponId != 0);
        GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenShopToWeapon(weapon != null ? weapon.WeaponId : 1);
    }

    /// <summary>
    /// 去升级角色：打开商店的角色页，选中出战角色
    /// </summary>
    public static void UpGradeHero()
    {
        GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenShopToHero(GameRunningData.Instance.HeroId);
    }
}
