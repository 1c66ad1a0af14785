/*
 * Shows the current task in a panel. It loads the saved task, looks up its table row and fills the
 * description, progress, reward and dialogue labels, then picks the go or submit button from the
 * task's status. After Start, the panel is hidden by moving it far off-screen. Invoke_OpenTask
 * activates it, centres it and refreshes it. Submitting pays the rewards, resets the task, moves
 * it to the next achievable task id, saves it and redraws. Going routes to a level or an upgrade
 * action and then hides the panel.
 */
using UnityEngine;

using System;



public class TaskUIController : MonoBehaviour {

    public UILabel rewardGold;

    public UILabel rewardGem;

    public Transform taskType;

    public TaskButton taskButton;

    public UILabel girlSay;

    public UILabel taskText;

    public UI2DSprite progress;

    public UILabel progressText;

    public Transform button;

    private TaskData _taskData;

    private Task _task;



    void Start () {

        _task = TaskControler.LoadTask();

        // Start parks the panel off-screen and deactivates it. Invoke_OpenTask must reactivate it
        // before it can be seen.
        transform.localPosition = new Vector3(100000, 0, 0);

        gameObject.SetActive(false);

        rewardGold.gameObject.SetActive(false);

        rewardGem.gameObject.SetActive(false);

    }



    public void InitTask() {

        _task = TaskControler.LoadTask();

        _taskData = DataManager.TaskData.GetObject(_task.taskId);

        taskType.SetChildActive(_taskData.Type);

        // Explain is used as a format string whose {0} is filled with the street name or the
        // target count. Kill tasks whose TargetParam is not "0" use it unformatted. Any other type
        // leaves taskText as it was.
        string tempText = "任务内容：" + _taskData.Explain+"！";

        if (_taskData.Type.Equals("Level")) {

            string streetName = DataManager.Levels.GetObject(_taskData.ToLevel).StreetName;

            taskText.text =  string.Format(tempText, streetName);

        } else if (_taskData.Type.Equals("UpGrade")) {

            taskText.text = string.Format(tempText, _taskData.TargerCount);

        } else if (_taskData.Type.Equals("Kill")) {

            if (_taskData.TargetParam.Equals("0")) {

                taskText.text =  string.Format(tempText, _taskData.TargerCount);

            } else {

                taskText.text = tempText;

            }

        } else if (_taskData.Type.Equals("Eradicate")) {

            taskText.text = string.Format(tempText, _taskData.TargerCount);

        }

        progressText.text = _task.progress + "/" + _taskData.TargerCount; 

        // Both casts force a float division. For example, progress 3 of 10 gives a fill of 0.3,
        // where integer division would give 0.
        progress.fillAmount = (float)_task.progress / (float)_taskData.TargerCount;

        rewardGold.text = _taskData.RewardGold.ToString();

        rewardGem.text = _taskData.RewardGems.ToString();

        rewardGold.gameObject.SetActive(_taskData.RewardGold > 0);

        rewardGem.gameObject.SetActive(_taskData.RewardGems > 0);

        // A status other than these two changes neither the button nor girlSay.
        switch (_task.taskStatus) {

            case Task.TaskStatus.UnFinish :

                button.SetChildActive("GOButton");

                taskButton.Show();

                girlSay.text = _taskData.TaskBefore;

                break;

            case Task.TaskStatus.UnSubmit :

                button.SetChildActive("SubmitButton");

                taskButton.Show();

                girlSay.text = _taskData.TaskAfter;

                break;

        }

    }



    public void Invoke_submitTask() {

        // Progress is reset and saved before the rewards are paid. If a next task is found, that
        // id is stored on the same object and saved again.
        _task.progress = 0;

        _task.taskStatus = Task.TaskStatus.UnFinish;

        CollectInfoManager.TaskSuccess(_taskData.Id.ToString());

        TaskControler.SaveTask(_task);

        Util.GetItem(Item_Type.Gold, 0, _taskData.RewardGold, true);

        Util.GetItem(Item_Type.Gem, 0, _taskData.RewardGems, true);

        FightingControler.AddBaseFightingByGem(_taskData.RewardGems);

        FightingControler.AddBaseFightingByGold(_taskData.RewardGold);

        FightingControler.ShowChangeDialog();

        GameUIControler.m_pIns.RefreshGoldAndGem();

        // Scans the ids after the current one, up to the table's count, and takes the first that
        // is achievable. If none is, the task keeps its id with progress 0 and status UnFinish.
        for(int taskID = _task.taskId + 1; taskID <= DataManager.TaskData.Objects.Count; taskID++) {

            if (TaskControler.IsTaskCanAchieve(taskID)) {

                _task.taskId = taskID;

                TaskControler.SaveTask(_task);

                break;

            }

        }

        // InitTask reloads the task from storage, so the panel shows what was just saved.
        InitTask();

    }



    public void Invoke_GoTask() {

        // Every type except UpGrade opens the quest screen for ToLevel. UpGrade upgrades the
        // weapon when TargetParam is "1" and the hero otherwise.
        if (!_taskData.Type.Equals("UpGrade")) {

            LevelData levelData = DataManager.Levels.GetObject(_taskData.ToLevel);

            GameUIControler.m_pIns.m_QuestUIControler.InitData(levelData);

        } else if (_taskData.TargetParam.Equals("1")) {

            TaskControler.UpGradeWeapon();

        } else {

            TaskControler.UpGradeHero();

        }

        OnCloseClick();

    }



    public void Invoke_OpenTask() {

        gameObject.SetActive(true);

        transform.localPosition = new Vector3(0, 0, 0);

        InitTask();

    }



    public void OnCloseClick() {

        // Hiding only moves the panel off-screen; the object stays active.
        transform.localPosition = new Vector3(100000, 0, 0);

    }



}
