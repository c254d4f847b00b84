// Stand-in for the mobile plugin's local notifications: scheduling prints; the app was not launched from one.
using System;
using UnityEngine;

public class UM_NotificationController
{
    static UM_NotificationController instance;

    static UM_NotificationController()
    {
        Engine.OnReset += () => instance = null;
    }

    public static UM_NotificationController Instance
    {
        get
        {
            if (instance == null)
                instance = new UM_NotificationController();
            return instance;
        }
    }

    int nextId = 1;

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        int id = nextId++;
        // This only prints; no device notification is scheduled, unlike the plugin, which hands it
        // to the system.
        Engine.Out("Notification in " + seconds + " s: " + title + ": " + message);
        return id;
    }
}

public class AndroidNotificationManager
{
    static AndroidNotificationManager instance;

    static AndroidNotificationManager()
    {
        Engine.OnReset += () => instance = null;
    }

    public static AndroidNotificationManager Instance
    {
        get
        {
            if (instance == null)
                instance = new AndroidNotificationManager();
            return instance;
        }
    }

    public event Action<int> OnNotificationIdLoaded;

    public int LaunchNotificationId;

    public void LocadAppLaunchNotificationId()
    {
        // The answer comes at once with LaunchNotificationId (0 unless set), whereas the plugin
        // asks Android for the notification that opened the app.
        Action<int> handler = OnNotificationIdLoaded;
        if (handler != null)
            handler(LaunchNotificationId);
    }
}
