// Stand-in for the device's Wi-Fi service library WiFiMenuLib. This machine has no such service,
// so the signal quality is reported as no connection, as on a device without Wi-Fi.
namespace WiFiMenuLib
{
    public class WiFiMenuApi
    {
        public enum eWiFiSignalQuality
        {
            EWSQ_NO_CONNECTION,
            EWSQ_WEAK,
            EWSQ_GOOD,
            EWSQ_STRONG
        }

        public eWiFiSignalQuality GetWifiSignalQuality()
        {
            return eWiFiSignalQuality.EWSQ_NO_CONNECTION;
        }
    }
}
