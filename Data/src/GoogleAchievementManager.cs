using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Achievements on the sign-in service. Progress is reported only while the player is signed in;
/// an achievement unlocked while signed out opens the dialog that offers to sign in.
/// "GoogleSignIn" in the player prefs remembers a sign-in for the next start.
/// </summary>
public class GoogleAchievementManager
{
    /// <summary>
    /// The service's achievement ids in the order of the localized achievement names (id7591 to
    /// id7691): "achievement_0" to "achievement_100".
    /// </summary>
    public static readonly string[] AchievementIds = Enumerable.Range(0, 101).Select(i => "achievement_" + i).ToArray();

    public static void TryToSignIn(Action<bool> callback)
    {
        bool success = Social.localUser.authenticated;
        PlayerPrefs.SetString("GoogleSignIn", success ? "ok" : string.Empty);
        if (callback != null)
            callback(success);
    }

    public static void SignOut()
    {
        PlayerPrefs.SetString("GoogleSignIn", string.Empty);
    }

    public static void SetAchivement(string achievement, int steps, bool completed)
    {
        if (!Social.localUser.authenticated)
        {
            if (completed)
                PanelManager.OpenAchievementUnlockedButNotSigned(achievement, steps);
            return;
        }
        Core.Log("Achievement {0}: {1} steps", achievement, steps);
    }

    public static void ShowAchievementsPanel()
    {
        if (!Social.localUser.authenticated)
            Core.Log("Achievements: not signed in");
    }

    /// <summary>
    /// Index of the achievement among the localized names, -1 when the id is unknown.
    /// </summary>
    public static int GetAchievementId(string achievement)
    {
        return Array.IndexOf(AchievementIds, achievement);
    }
}
