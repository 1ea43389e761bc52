using UnityEngine;

/// <summary>
/// Daily task: find one crystal on the road a day. The day of the last crystal is saved under
/// taskName + "_day".
/// </summary>
public class Task_Crystals : TaskBase {

    public static Task_Crystals instance;

    /// <summary>
    /// PlayerPrefs prefix, and the name of this task's row in the tasks panel.
    /// </summary>
    public string taskName = "TaskCrystals";

    void Awake() {
        instance = this;
    }

    public void AddQueueCrystalFound() {
        TaskCompletedParams completed = new TaskCompletedParams();
        completed.completedTaskName = taskName;
        completed.textTask = Language.Translate(TextMessage.taskCrystalFound);
        TaskController.instance.list_CompletedTasks.Add(completed);
    }

    public override void RebuildTodayTask() {
        TaskPanelParams param = InitializeElementPanelParams(taskName);
        param.textTaskDescription.text = Language.Translate(TextMessage.crystalTask);
        switch (WhatIsTheDay(taskName)) {
            case DayChangeType.noInternet:
                param.textTextComment.text = Language.Translate(TextMessage.noInternet);
                break;
            case DayChangeType.sameDay:
                param.textTextComment.text = Language.Translate(TextMessage.crystallWaits);
                param.goImageTaskCompleted.SetActive(true);
                break;
            case DayChangeType.nextDay:
                param.textTextComment.text = Language.Translate(TextMessage.crystalCommentLeft);
                param.goImageTaskCompleted.SetActive(false);
                break;
        }
    }
}
