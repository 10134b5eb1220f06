// Install-tracking service stand-in (plain stand-in): `Adjust`. Events are dropped; nothing is sent.
using System.Collections.Generic;

public static class Adjust
{
    public static void trackEvent(string eventToken, Dictionary<string, string> parameters)
    {
    }
}
