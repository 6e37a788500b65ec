/*
 * Publishes Wi-Fi signal quality, cloud connection state and general network availability as
 * observable value properties, each built around one of the Get methods here. A one-shot
 * two-second timer is restarted after every tick and raises change notifications for the three
 * properties. When the debug option disables the service, the properties still exist but no timer
 * runs. The cloud state reads the Wi-Fi property, so it depends on the Wi-Fi API as well as the
 * cloud API.
 */
using System;
using System.Net.NetworkInformation;
using CloudMenuLib;
using Minoza.Model.Data;
using Minoza.Model.Tool;
using WiFiMenuLib;
using Minoza.Diagnostics;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;

namespace Minoza.Model.Services
{
    public class ConnectionServicesStatus : IConnectionServicesStatus, IDisposable
    {
        /// <summary>
        /// NetworkInterface.Speed is in bits per second, so adapters slower than 10 Mbit/s do not
        /// count as a network.
        /// </summary>
        private const long MinimumSpeed = 10_000_000;

        private readonly WiFiMenuApi _wifiMenuApi;
        private readonly CloudMenuApi _cloudMenuApi;

        private readonly SimpleValueProperty<WifiConnection> _wifiStatus;
        private readonly SimpleValueProperty<CloudConnection> _cloudStatus;
        private readonly SimpleValueProperty<bool> _isNetworkAvailable;
        private readonly IDisplaySettings _displaySettings;

        public IValueProperty<WifiConnection> WifiStatus => _wifiStatus;
        public IValueProperty<CloudConnection> CloudStatus => _cloudStatus;
        public IValueProperty<bool> IsNetworkAvailable => _isNetworkAvailable;

        /// <summary>
        /// Only InitializeTimer creates the timer, so it stays null when the debug option skips it;
        /// Dispose allows for that with ?.
        /// </summary>
        private System.Timers.Timer _wifiTimer;


        public ConnectionServicesStatus(IDisplaySettings displaySettings)
        {
            _displaySettings = displaySettings;
            _cloudMenuApi = new CloudMenuApi();
            _wifiMenuApi = new WiFiMenuApi();

            _wifiStatus = new SimpleValueProperty<WifiConnection>(GetWifiStatus, null, () => true);
            _cloudStatus = new SimpleValueProperty<CloudConnection>(GetCloudConnection, null, () => true);
            _isNetworkAvailable = new SimpleValueProperty<bool>(GetIsNetworkAvailable, null, () => true);

            // Returning here skips the timer, so this class then raises no change notifications.
            if (DebugOptions.DisableConnectionServicesStatus)
            {
                DiagnosticsLibrary.SendMessage(Diagnostics.Model.LevelEnum.Info, "Connection Services Status is disabled by DebugOptions.DisableConnectionServicesStatus");
                return;
            }

            InitializeTimer();
        }


        public void Dispose()
        {
            _wifiTimer?.Dispose();
        }

        private WifiConnection GetWifiStatus()
        {
            try
            {
                // Any exception from the Wi-Fi API, and any quality not listed, reads as no
                // signal.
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
            // Scan-plan mode reports NoWifi without calling the Wi-Fi or cloud APIs.
            if (_displaySettings.ApplicationDisplaySettings.IsScanPlanApp)
            {
                return CloudConnection.NoWifi;
            }

            if (_wifiStatus.Value == WifiConnection.WIFI_SIG_NOSIG)
            {
                return CloudConnection.NoWifi;
            }

            // The order matters: Registered needs both checks, IoT ready alone gives IOTReady, and
            // anything else gives Error. Testing IsIotReady first would hide Registered.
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
            // A quick system-wide check comes first. After that, an adapter counts only if it is
            // up, is not loopback or tunnel, is at least MinimumSpeed, and is neither named nor
            // described as virtual or as the loopback adapter. One matching adapter is enough.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return false;
            }

            var nics = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var ni in nics)
            {
                if (ni.OperationalStatus == OperationalStatus.Up &&
                    ni.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                    ni.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                    ni.Speed >= MinimumSpeed &&
                    ni.Description.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0 &&
                    ni.Name.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0 &&
                    !ni.Description.Equals("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }


        private void InitializeTimer()
        {
            _wifiTimer = new System.Timers.Timer();
            // With AutoReset off, the timer fires once per Start, and the handler restarts it.
            // Ticks therefore never overlap, and the next one begins two seconds after the
            // previous handler ends.
            _wifiTimer.AutoReset = false;
            _wifiTimer.Interval = 2000;
            _wifiTimer.Elapsed += OnTimerEventConnection;
            _wifiTimer.Start();
        }


        private void OnTimerEventConnection(object sender, EventArgs e)
        {
            try
            {
                _wifiStatus.NotifyValuePropertyChanged();
                _isNetworkAvailable.NotifyValuePropertyChanged();

                // Cloud status is raised after the Wi-Fi property, whose value it reads.
                _cloudStatus.NotifyAllPropertyChanged();
            }
            finally
            {
                // Restarting in finally keeps the polling alive even if a notification handler
                // throws.
                _wifiTimer.Start();
            }
        }
    }
}
