/// <summary>
/// What TaskBase.WhatIsTheDay reports for a task's saved day.
/// </summary>
public enum DayChangeType {
    noInternet,
    sameDay,
    nextDay
}
