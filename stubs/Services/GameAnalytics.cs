// Analytics service stand-in (plain stand-in): the `GameAnalyticsSDK` namespace. The client only names
// the namespace and calls nothing in it; nothing is recorded.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
    }
}
