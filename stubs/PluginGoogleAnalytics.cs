// Stand-in for the Google Analytics v4 plug-in, written for this project: it logs the session,
// events and screens it is given instead of sending them.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {
    bool sessionStarted;

    public void StartSession() {
        sessionStarted = true;
        Debug.Log("Analytics: session started");
    }

    public void StopSession() {
        if (sessionStarted) Debug.Log("Analytics: session stopped");
        sessionStarted = false;
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) {
        Debug.Log("Analytics: event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }

    public void LogEvent(EventHitBuilder builder) {
        LogEvent(builder.category, builder.action, null, 0);
    }

    public void LogScreen(string title) {
        Debug.Log("Analytics: screen " + title);
    }
}

public class EventHitBuilder {
    internal string category;
    internal string action;

    public EventHitBuilder SetEventCategory(string eventCategory) {
        category = eventCategory;
        return this;
    }

    public EventHitBuilder SetEventAction(string eventAction) {
        action = eventAction;
        return this;
    }
}
