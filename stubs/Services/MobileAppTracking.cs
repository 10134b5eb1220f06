// Install-tracking service stand-in (plain stand-in): `MATSDK.MATBinding` (MobileAppTracking).
// Calls are dropped; nothing is measured or sent.
namespace MATSDK
{
    public static class MATBinding
    {
        public static void Init(string advertiserId, string conversionKey)
        {
        }

        public static void SetDelegate(bool enable)
        {
        }

        public static void SetPackageName(string packageName)
        {
        }

        public static void SetFacebookEventLogging(bool enable, bool limit)
        {
        }

        public static void MeasureSession()
        {
        }

        public static void MeasureEvent(string eventName)
        {
        }
    }
}
