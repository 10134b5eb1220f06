/*
 * Declares a plugin class that holds no state and registers nothing.
 */
namespace Server
{
    public class AnalyticsPlugin
    {
        public AnalyticsPlugin() { }
    }
}
