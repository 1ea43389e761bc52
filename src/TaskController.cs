using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Opens the daily tasks panel and, after a game over, tells of a task completed during the run.
/// </summary>
public class TaskController : MonoBehaviour {

    public static TaskController instance;

    /// <summary>
    /// Completed tasks, each told once after a game over.
    /// </summary>
    public List<TaskCompletedParams> list_CompletedTasks = new List<TaskCompletedParams>();

    GameObject goPanelTasks;
    GameObject goPanelTaskCompleted;
    Text textTaskCompleted;

    void Awake() {
        instance = this;
        goPanelTasks = Helpers.Find("PanelTasks");
        goPanelTaskCompleted = Helpers.Find("PanelTaskCompleted");
        textTaskCompleted = (Text)Helpers.Find("TextTaskCompleted", typeof(Text));
    }

    void Start() {
        ((Button)Helpers.Find("ButtonShowTasks_InGame", typeof(Button))).onClick.AddListener(() => {
            if (goPanelTasks.activeSelf) {
                goPanelTasks.SetActive(false);
            } else {
                foreach (TaskBase task in FindObjectsOfType<TaskBase>()) {
                    task.RebuildTodayTask();
                }
                goPanelTasks.SetActive(true);
            }
        });
        ((Button)Helpers.Find("ButtonTaskCompletedOk", typeof(Button))).onClick.AddListener(() => {
            goPanelTaskCompleted.SetActive(false);
        });
        goPanelTasks.SetActive(false);
        goPanelTaskCompleted.SetActive(false);
    }

    /// <summary>
    /// Shows the first completed task that was not shown yet.
    /// </summary>
    public void OnGameoverCheckCompletedTasks() {
        foreach (TaskCompletedParams completed in list_CompletedTasks) {
            if (!completed.isAlreadyShown) {
                completed.isAlreadyShown = true;
                textTaskCompleted.text = Language.Translate(TextMessage.TaskCompleted) + "\n" + completed.textTask;
                goPanelTaskCompleted.SetActive(true);
                return;
            }
        }
    }
}
