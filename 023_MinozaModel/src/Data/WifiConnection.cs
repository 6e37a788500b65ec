namespace Minoza.Model.Data
{
    /// <summary>
    /// Wifi connectin types.
    /// Converted to %
    ///0  : WIFI_SIG_NOSIG (BLACK, or NO bar)
    /// 25 : WIFI_SIG_WEAK (RED)
    /// 50 : WIFI_SIG_GOOD (YELLOW)
    /// 75 : WIFI_SIG_STRONG (GREEN)
    /// Read from /proc/net/wireless
    /// double percentage = Math.Floor(((Convert.ToInt32(mWifiLinkLevel) * 10) / 3) + 0.5) * 10;
    /// </summary>
    public enum WifiConnection
    {
        /// <summary>
        /// %1-0 Black/None signal level)
        /// </summary>
        WIFI_SIG_NOSIG,
        /// <summary>
        /// %26-1 Red signal level
        /// </summary>
        WIFI_SIG_WEAK,
        /// <summary>
        /// %51-2 Yellow signal level
        /// </summary>
        WIFI_SIG_GOOD,
        /// <summary>
        /// %76-3 Green signal level
        /// </summary>
        WIFI_SIG_STRONG,
    }
}
