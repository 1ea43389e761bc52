/*
 * Plain container for a task's panel row: the row object, its level markers, its texts, and its
 * completed image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class TaskPanelParams {
    public GameObject elementInPanel;
    public string taskName;
    public List<GameObject> list_levels;
    public Text textTaskDescription;
    public Text textTextComment;
    public GameObject goImageTaskCompleted;
}
