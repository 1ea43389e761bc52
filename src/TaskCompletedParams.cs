using UnityEngine;

/// <summary>
/// Data for the panel shown once a task is completed.
/// </summary>
public class TaskCompletedParams {


    /// <summary>
    /// Был ли он уже когда-либо показан с момственного, как этот таск был выполнен.
    /// </summary>
    public bool isAlreadyShown;
    public string completedTaskName;
    public string textTask;
    public Sprite spriteCompletedTask;

}
