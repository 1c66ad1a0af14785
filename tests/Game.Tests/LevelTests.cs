/*
 * Opens the map scene from a chosen save and checks which streets it offers and how the task panel
 * pays. EnterLevelScene writes CurrLevel and finished guide zones to storage before play starts,
 * then steps one frame so the scene's UI exists for the clicks that follow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    static void EnterLevelScene(int currLevel)
    {
        Save.CurrLevel = currLevel;
        Save.FinishedGuideZoneID.AddRange(Enumerable.Range(1, 80));
        // The scene loads the save from storage, so it is written before play starts.
        GameRunningData.Save();
        Play("Level");
        Engine.Step();
    }

    [Fact]
    public void MapOpensLevelsUpToTheNextOneAndStartsTheChosenOne()
    {
        EnterLevelScene(2);
        StreetItem[] streets = MapUIControler.m_pIns.StreetRoot.GetComponentsInChildren<StreetItem>();
        // With CurrLevel 2, streets 1 to 3 are offered: every level up to one past the last
        // finished.
        Assert.Equal(new[] { "1", "2", "3" }, streets.Select(s => s.name).OrderBy(n => n));

        Click(streets.First(s => s.name == "3").transform);
        QuestUIControler quest = GameUIControler.m_pIns.m_QuestUIControler;
        Assert.True(quest.gameObject.activeSelf);
        // The quest panel shows row 3 of the level table.
        Assert.Equal(DataManager.Levels.GetObject(3).StreetName, quest.m_Name.text);
        Assert.Equal(DataManager.Levels.GetObject(3).RecommendedFighting.ToString(), quest.m_Fighting.text);
        Click(quest.transform.Find("StartButton"));
        Assert.True(WaitFor(() => Application.loadedLevelName == "Battle", 10));
        // Starting from the panel loads Battle with LevelId 3.
        Assert.Equal(3, GameRunningData.Instance.LevelId);
        NoExceptions();
    }

    [Fact]
    public void FinishedTaskPaysOnceThenTheNextTaskFollows()
    {
        EnterLevelScene(1);
        Click(MapUIControler.m_pIns.taskButton.transform);
        TaskUIController task = Object.FindObjectOfType<TaskUIController>();
        Transform submit = task.button.Find("SubmitButton");
        Assert.True(submit.gameObject.activeSelf);
        int gold = Save.GoldSize;
        Click(submit);
        // At CurrLevel 1, task 1 is done: submitting pays its gold once and moves on to task 2,
        // which is not yet finished.
        Assert.Equal(gold + DataManager.TaskData.GetObject(1).RewardGold, Save.GoldSize);
        Assert.Equal(2, TaskControler.LoadTask().taskId);
        Assert.False(submit.gameObject.activeSelf);
        Assert.Equal(Task.TaskStatus.UnFinish, TaskControler.LoadTask().taskStatus);
        NoExceptions();
    }

    [Fact]
    public void UnfinishedTaskOffersToGoNotToSubmit()
    {
        // At CurrLevel 0, task 1 is not done, so Go is offered and Submit is hidden.
        EnterLevelScene(0);
        Click(MapUIControler.m_pIns.taskButton.transform);
        TaskUIController task = Object.FindObjectOfType<TaskUIController>();
        Assert.False(task.button.Find("SubmitButton").gameObject.activeSelf);
        Assert.True(task.button.Find("GOButton").gameObject.activeSelf);
        int gold = Save.GoldSize;
        // Even when submit is called directly, an unfinished task pays nothing.
        Do("click TaskUIController Invoke_submitTask");
        Assert.Equal(gold, Save.GoldSize);
        Assert.Equal(Task.TaskStatus.UnFinish, TaskControler.LoadTask().taskStatus);
    }

    [Fact]
    public void LastTaskOnceSubmittedDoesNotFinishAgain()
    {
        // The stored task id is 8, the one the test treats as last.
        GameRunningData.SaveData("TaskId", 8);
        EnterLevelScene(8);
        Click(MapUIControler.m_pIns.taskButton.transform);
        int gold = Save.GoldSize;
        TaskUIController ui = Object.FindObjectOfType<TaskUIController>();
        Assert.True(ui.rewardGold.gameObject.activeSelf);
        Assert.True(ui.rewardGem.gameObject.activeSelf);
        Click(ui.button.Find("SubmitButton"));
        Assert.Equal(gold + DataManager.TaskData.GetObject(8).RewardGold, Save.GoldSize);
        Task task = TaskControler.LoadTask();
        Assert.Equal(8, task.taskId);
        // After paying, the task stays 8 and goes back to unfinished rather than moving on.
        Assert.Equal(Task.TaskStatus.UnFinish, task.taskStatus);
    }
}
