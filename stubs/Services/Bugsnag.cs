// Crash reporting stand-in (plain stand-in): `Bugsnag`. Reports, tab values and log lines are dropped;
// nothing leaves the process.
using System;
using UnityEngine;

public class Bugsnag
{
    private static readonly Bugsnag _instance = new Bugsnag();

    public static Bugsnag Instance
    {
        get { return _instance; }
    }

    public static void Notify(Exception exception)
    {
    }

    public static void AddToTab(string tabName, string attributeName, string attributeValue)
    {
    }

    public void HandleLog(string logString, string stackTrace, LogType type)
    {
    }
}
