// Sign-in service stand-in (plain stand-in): the Facebook SDK's `FB`, `FBResult` and `Facebook.HttpMethod`.
// The player is never logged in: Init succeeds, a login or Graph call comes back through the caller's
// callback as cancelled/failed on the next frame, as the SDK answers after the call returns. No network.
using System;

public static class FB
{
    public static bool IsInitialized { get; private set; }

    public static bool IsLoggedIn
    {
        get { return false; }
    }

    public static string UserId
    {
        get { return string.Empty; }
    }

    public static string AccessToken
    {
        get { return string.Empty; }
    }

    public static void Init(Action onInitComplete, Action<bool> onHideUnity)
    {
        IsInitialized = true;
        if (onInitComplete != null)
            onInitComplete();
    }

    public static void Login(string scope, Action<FBResult> callback)
    {
        if (callback != null)
            Later(() => callback(new FBResult(string.Empty, "cancelled")));
    }

    public static void Logout()
    {
    }

    public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback)
    {
        if (callback != null)
            Later(() => callback(new FBResult(string.Empty, "not logged in")));
    }

    /// <summary>
    /// Runs the answer in the next frame's Update.
    /// </summary>
    private static void Later(Action answer)
    {
        new UnityEngine.GameObject("FB.Answer").AddComponent<Answer>().Pending = answer;
    }

    private sealed class Answer : UnityEngine.MonoBehaviour
    {
        public Action Pending;

        private void Update()
        {
            var answer = Pending;
            Pending = null;
            UnityEngine.Object.Destroy(gameObject);
            if (answer != null)
                answer();
        }
    }
}

public class FBResult
{
    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }

    public string Error { get; private set; }
}

namespace Facebook
{
    public enum HttpMethod
    {
        GET
    }
}
