// Notification service stand-in (plain stand-in): `LocalNotificationsAndroid`. Nothing is scheduled or
// shown.
using System;

public static class LocalNotificationsAndroid
{
    public static void SheduleNotification(DateTime time, int badgeNumber, string title, string content, string sound, string icon)
    {
    }

    public static void CancelAllNotifications()
    {
    }
}
