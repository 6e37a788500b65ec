/*
 * Publishes Wi-Fi signal quality, cloud connection state and general network availability as
 * observable value properties, each computed on demand by a getter delegate. A repeating
 * two-second timer raises change notifications on all three so that listeners re-read them. The
 * cloud state depends on the current Wi-Fi value, and with no Wi-Fi signal the cloud library is
 * not queried.
 */
using System;
using System.Net.NetworkInformation;
using System.Timers;
using BaseUtil.Net.Value.Presentation;
using CloudMenuLib;
using Minoza.Model.Data;
using Minoza.Model.Tool;
using WiFiMenuLib;

namespace Minoza.Model.Services
{
    public class ConnectionServices : IConnectionServices
    {
        /// <summary>
        /// Threshold in bits per second, the unit NetworkInterface.Speed reports. 10,000,000 is 10
        /// Mbit/s, so an adapter at 100,000,000 passes and one at 1,000,000 does not count as an
        /// available network.
        /// </summary>
        private const long MinimumSpeed = 10000000;

        private readonly WiFiMenuApi _wifiMenuApi;
        private readonly CloudMenuApi _cloudMenuApi;

        private readonly SimpleValueProperty<WifiConnection> _wifiStatus;
        private readonly SimpleValueProperty<CloudConnection> _cloudStatus;
        private readonly SimpleValueProperty<bool> _isNetworkAvailable;

        public IValueProperty<WifiConnection> WifiStatus
        {
            get
            {
                return _wifiStatus;
            }
        }

        public IValueProperty<CloudConnection> CloudStatus
        {
            get
            {
                return _cloudStatus;
            }
        }

        public IValueProperty<bool> IsNetworkAvailable
        {
            get
            {
                return _isNetworkAvailable;
            }
        }

        public ConnectionServices()
        {
            _cloudMenuApi = new CloudMenuApi();
            _wifiMenuApi = new WiFiMenuApi();
            // _wifiStatus is assigned before _cloudStatus because GetCloudConnection reads
            // _wifiStatus.Value.
            _wifiStatus = new SimpleValueProperty<WifiConnection>(GetWifiStatus, null, () => true);
            _cloudStatus = new SimpleValueProperty<CloudConnection>(GetCloudConnection, null, () => true);
            _isNetworkAvailable = new SimpleValueProperty<bool>(GetIsNetworkAvailable, null, () => true);
            // The timer starts last, after all three properties exist, because its handler
            // notifies each of them.
            InitializeTimer();
        }

        private WifiConnection GetWifiStatus()
        {
            // Any exception from the Wi-Fi library, and any quality value not listed, is reported
            // as no signal instead of being propagated.
            try
            {
                switch (_wifiMenuApi.GetWifiSignalQuality())
                {
                    case WiFiMenuApi.eWiFiSignalQuality.EWSQ_WEAK:
                        return WifiConnection.WIFI_SIG_WEAK;
                    case WiFiMenuApi.eWiFiSignalQuality.EWSQ_GOOD:
                        return WifiConnection.WIFI_SIG_GOOD;
                    case WiFiMenuApi.eWiFiSignalQuality.EWSQ_STRONG:
                        return WifiConnection.WIFI_SIG_STRONG;
                    case WiFiMenuApi.eWiFiSignalQuality.EWSQ_NO_CONNECTION:
                        return WifiConnection.WIFI_SIG_NOSIG;
                    default:
                        return WifiConnection.WIFI_SIG_NOSIG;
                }
            }
            catch (Exception)
            {
                return WifiConnection.WIFI_SIG_NOSIG;
            }
        }

        private CloudConnection GetCloudConnection()
        {
            if (_wifiStatus.Value == WifiConnection.WIFI_SIG_NOSIG)
            {
                return CloudConnection.NoWifi;
            }
            
            // Order matters here. Registered needs both registration and IoT readiness. A
            // registered device that is not IoT ready fails the next check as well and ends up as
            // Error, not IOTReady.
            if (_cloudMenuApi.IsDeviceRegisteredToOsc() && _cloudMenuApi.IsIotReady())
            {
                return CloudConnection.Registered;
            }
            
            if (_cloudMenuApi.IsIotReady())
            {
                return CloudConnection.IOTReady;
            }

            return CloudConnection.Error;
        }

        private static bool GetIsNetworkAvailable()
        {
            // Returns false at once when the OS reports no connection at all. Otherwise at least
            // one interface must pass every filter below.
            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                return false;
            }

            var interfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

            foreach (var netInterface in interfaces)
            {
                // An interface counts only if it is up, is neither loopback nor tunnel, runs at
                // MinimumSpeed or faster, has no "virtual" in its name or description, and is not
                // the loopback adapter by description. The first match returns true.
                if (netInterface.OperationalStatus == OperationalStatus.Up
                    && netInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback
                    && netInterface.NetworkInterfaceType != NetworkInterfaceType.Tunnel
                    && netInterface.Speed >= MinimumSpeed
                    && netInterface.Description.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0
                    && netInterface.Name.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0
                    && !netInterface.Description.Equals("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase))
                {
                        return true;
                }
            }
            return false;
        }

        private void InitializeTimer()
        {
            Timer timer;
            // System.Timers.Timer with no SynchronizingObject raises Elapsed on a thread-pool
            // thread every 2000 ms, so these notifications arrive off the caller's thread.
            timer = new Timer
            {
                AutoReset = true,
                Interval = 2000
            };
            timer.Elapsed += OnTimerEventConnection;
            timer.Start();
        }

        private void OnTimerEventConnection(object sender, EventArgs e)
        {
            // Wi-Fi is notified before cloud status because the cloud getter reads the Wi-Fi
            // value.
            _wifiStatus.NotifyValuePropertyChanged();
            _isNetworkAvailable.NotifyValuePropertyChanged();
            _cloudStatus.NotifyAllPropertyChanged();
        }
    }
}
