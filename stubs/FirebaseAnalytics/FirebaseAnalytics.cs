// Stand-in for the Firebase analytics plugin: each logged event is printed and kept.
using System.Collections.Generic;
using UnityEngine;

public static class FirebaseAnalytics
{
    public static List<string> LoggedEvents = new List<string>();

    internal static bool initialized;
    static bool enabled = true;
    internal static long minimumSessionDuration;
    internal static long sessionTimeoutDuration;

    static FirebaseAnalytics()
    {
        Engine.OnReset += Reset;
    }

    static void Reset()
    {
        LoggedEvents.Clear();
        initialized = false;
        enabled = true;
        minimumSessionDuration = 0;
        sessionTimeoutDuration = 0;
    }

    public static void Init()
    {
        initialized = true;
    }

    public static void SetEnabled(bool value)
    {
        enabled = value;
    }

    public static void SetMinimumSessionDuration(long milliseconds)
    {
        minimumSessionDuration = milliseconds;
    }

    public static void SetSessionTimeoutDuration(long milliseconds)
    {
        sessionTimeoutDuration = milliseconds;
    }

    /// <summary>
    /// The parameter is dropped and only the name is kept; Firebase stores event parameters with
    /// the event.
    /// </summary>
    public static void LogEvent(string name, string parameter)
    {
        if (!enabled)
            return;
        LoggedEvents.Add(name);
        Engine.Out("Analytics: " + name);
    }
}
