// Stand-in for the OneSignal push-notification plug-in, written for this project: Init keeps the
// handler, and the host delivers a notification to it.
using System.Collections.Generic;

public static class OneSignal {
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    static NotificationReceived handler;

    public static void Init(string appId, NotificationReceived notificationReceived) {
        handler = notificationReceived;
    }

    /// <summary>
    /// Stand-in for the push service: hands a notification to the registered handler.
    /// </summary>
    public static void Deliver(string message, Dictionary<string, object> additionalData) {
        if (handler != null) handler(message, additionalData, true);
    }
}
