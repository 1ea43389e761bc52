/*
 * Base class for daily tasks. It stores the day of year from EZ_Time.myDateTime under the
 * preference key taskName + "_day" and compares it with the current day. It also builds panel
 * parameters by sorting a named panel's children by name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public abstract class TaskBase : MonoBehaviour {

    void Start() {

    }

    void Update() {

    }

    public virtual void Met() {
        Debug.Log("BASE");
    }

    public virtual DayChangeType WhatIsTheDay(string _TaskName) {
        int savedDay = PlayerPrefs.GetInt(_TaskName + "_day");

        // A year of 1 is the default DateTime, which is treated here as no time received.
        if (EZ_Time.myDateTime.Year == 1) {
            Debug.Log("No Internet");
            return DayChangeType.noInternet;
        }
        // Compares only the day of year. For example, a saved 45 against a current 46 gives
        // nextDay.
        if (savedDay == EZ_Time.myDateTime.DayOfYear) {
            return DayChangeType.sameDay;
        }
        return DayChangeType.nextDay;
    }

    public virtual void SaveDay(string _TaskName) {
        PlayerPrefs.SetInt(_TaskName + "_day", EZ_Time.myDateTime.DayOfYear);
    }

    public virtual void RebuildTodayTask() {

    }

    public virtual TaskPanelParams InitializeElementPanelParams(string _taskName) {
        TaskPanelParams param = new TaskPanelParams();
        // Sorts children by name substring and ignores any that match none. If several children
        // match the same kind, the later one overwrites the earlier.
        GameObject goTaskElementInPanel = (GameObject)Helpers.Find(_taskName, typeof(GameObject));
        param.elementInPanel = goTaskElementInPanel;
        param.list_levels = new List<GameObject>();
        foreach (Transform tr in goTaskElementInPanel.transform) {
            if (tr.name.Contains("Level_")) {
                param.list_levels.Add(tr.gameObject);
            } else if (tr.name.Contains("TextTask")) {
                param.textTaskDescription = tr.GetComponent<Text>();
            } else if (tr.name.Contains("TextComment")) {
                param.textTextComment = tr.GetComponent<Text>();
            } else if (tr.name.Contains("ImageTaskCompleted")) {
                param.goImageTaskCompleted = tr.gameObject;
            }
        }
        return param;
    }

    public virtual bool CheckIsTaskActual() {
        return true;
    }

    public virtual void HeaderText() {

    }

}
