/*
 * Exposes a GPS position and its status as observable value properties. These are gated by a
 * device check made once at construction and by an enable setting persisted in local settings.
 * Construction with the setting on, enabling, and TryGetGeoCoordinateAsync each start a new
 * watcher on a pool thread after stopping any earlier one, and the watcher's event handlers then
 * fill Location, Status and ConnectionStatus. TryGetGeoCoordinate starts a watcher the same way
 * but blocks on a shared signal that the handlers and the failed-permission path set.
 * ExtractSetup, ApplySetup and CompareSetup convert between a fix and a stored latitude/longitude
 * setup, and Format renders coordinates as degrees, minutes and seconds.
 */
using System;
using System.Device.Location;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Minoza.Model.Setup;
using Minoza.Model.File;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using System.Management;

namespace Minoza.Model.Data
{
    /// <summary>
    /// Tracks one GPS fix at a time: each start creates a watcher that is stopped and disposed
    /// after the first position or on any status other than Initializing or Ready, so a new fix
    /// needs another start.
    /// </summary>
    public sealed class GeoLocation : IGeoLocation, IDisposable
    {
        private readonly ValueProperty<bool> _isServiceActivatedProperty;
        private readonly ValueProperty<bool> _isEnabledProperty;
        /// <summary>
        /// Replaced on every start and set to null by StopGeoService; it is read and written from
        /// pool threads and from the watcher's event handlers.
        /// </summary>
        private GeoCoordinateWatcher _watcher;
        private readonly ValueProperty<GeoCoordinate> _locationProperty;
        private readonly ValueProperty<GeoCoordinate> _setupLocationProperty;
        private readonly ValueProperty<GeoPositionStatus> _statusProperty;
        private readonly ValueProperty<GeoLocationConnectionStatus> _connectionStatusProperty;
        /// <summary>
        /// Backing value for IsEnabled; the property reads it through a delegated accessor whose
        /// setter is SetIsEnabled.
        /// </summary>
        private bool _isEnabledValue;
        /// <summary>
        /// Static, so one signal is shared by all instances; when it is null no caller is waiting,
        /// and the handlers skip setting it.
        /// </summary>
        private static AutoResetEvent _signal;

        private readonly ILocalSettings _localSettings;

        public event EventHandler LocationReceived;

        /// <summary>
        /// Gets a boolean indicating if the GeoLocation service is activated (depending on the GPS device driver and/or disabled, by the DebugOption)
        /// </summary>
        public IValueProperty<bool> IsServiceActivated => _isServiceActivatedProperty;

        /// <summary>
        /// Gets a boolean indicating if the GeoLocation service is enabled (depending on ServiceActivated state)
        /// </summary>
        public IValueProperty<bool> IsEnabled => _isEnabledProperty;

        /// <summary>
        /// Gets the location from connected GPS device. (Null if not yet detected).
        /// </summary>
        public IValueProperty<GeoCoordinate> Location => _locationProperty;

        /// <summary>
        /// Gets the setup location to compare after
        /// </summary>
        public IValueProperty<GeoCoordinate> SetupLocation => _setupLocationProperty;

        /// <summary>
        /// Gets the location service status.
        /// </summary>
        public IValueProperty<GeoPositionStatus> Status => _statusProperty;

        /// <summary>
        /// Gets the connection status of the service
        /// </summary>
        public IValueProperty<GeoLocationConnectionStatus> ConnectionStatus => _connectionStatusProperty;

        /// <summary>
        /// Gets or sets a boolean indicating if the GeoLocation service can extract a geo location
        /// If true, the Location is forced to refresh once and set to false.
        /// </summary>
        public bool CanExtractSetup
        {
            get;
            set;
        }

        public GeoLocation(ILocalSettings localSettings)
        {
            _localSettings = localSettings;
            // Activation needs both the debug switch off and a matching device found by
            // GetIsDeviceDriverEnabled; it is read-only, so it is fixed for the object's lifetime.
            bool canActivateService = !DebugOptions.DisableGeoLocationServices && GetIsDeviceDriverEnabled();
            _isServiceActivatedProperty = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>().SetValue(canActivateService).SetReadOnly(true).BuildResult();
            // Enabled also needs the persisted setting, so an inactive service starts disabled
            // whatever the setting says.
            _isEnabledValue = canActivateService && localSettings.IsGeoLocationEnabled;
            _isEnabledProperty = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>().SetValue(new DelegatedValueAccessor<bool>(() => _isEnabledValue, SetIsEnabled)).BuildResult();
            _locationProperty = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<GeoCoordinate>().SetValue((GeoCoordinate)null).BuildResult();
            _setupLocationProperty = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<GeoCoordinate>().SetValue((GeoCoordinate)null).BuildResult();
            _statusProperty = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<GeoPositionStatus>().SetValue(GeoPositionStatus.NoData).BuildResult();
            _connectionStatusProperty = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<GeoLocationConnectionStatus>().SetValue(GeoLocationConnectionStatus.NotConnected).BuildResult();
            // A first fix is requested at once only when the service is active and the setting is
            // on.
            if (canActivateService && localSettings.IsGeoLocationEnabled)
            {
                TryGetGeoCoordinateAsync();
            }
        }

        public void Dispose()
        {
            _isServiceActivatedProperty.Dispose();
            _isEnabledProperty.Dispose();
            _locationProperty.Dispose();
            _setupLocationProperty.Dispose();
            _statusProperty?.Dispose();
            _connectionStatusProperty?.Dispose();
            // _watcher is null after any stop, so the null check covers the case where no watcher
            // is running.
            _watcher?.Dispose();
        }

        /// <summary>
        /// Runs when IsEnabled.Value is written: it stores and persists the flag, then either
        /// requests a new fix or stops the watcher and resets both statuses to their starting
        /// values.
        /// </summary>
        private void SetIsEnabled(bool enabled)
        {
            _isEnabledValue = enabled;
            _localSettings.IsGeoLocationEnabled = enabled;
            _localSettings.Save();
            if (enabled)
            {
                TryGetGeoCoordinateAsync();
            }
            else
            {
                StopGeoService();
                Status.Value = GeoPositionStatus.NoData;
                ConnectionStatus.Value = GeoLocationConnectionStatus.NotConnected;
            }
        }

        /// <summary>
        /// Returns at once. Clearing _signal means the watcher started here signals no waiter, and
        /// the stop-then-start runs on a pool thread because StartGeoService polls and sleeps until
        /// permission is known.
        /// </summary>
        public void TryGetGeoCoordinateAsync()
        {
            Status.Value = GeoPositionStatus.Initializing;
            _signal = null;
            Task.Run(() =>
            {
                StopGeoService();
                StartGeoService();
            });
        }

        /// <summary>
        /// Blocks the caller until the watcher reports a position or a NoData or Disabled status, then
        /// returns Location.Value, which is null when no fix was obtained. There is no timeout, so
        /// it waits as long as neither event fires.
        /// </summary>
        public GeoCoordinate TryGetGeoCoordinate()
        {
            // The signal exists before the task starts, so a handler firing during StartGeoService
            // can already set it.
            _signal = new AutoResetEvent(false);
            Task.Run(() =>
            {
                StopGeoService();
                StartGeoService();
                // The wait runs inside the task and the caller blocks on the task, so the calling
                // thread is held for the whole start and wait.
                _signal.WaitOne();
            }).Wait();
            _signal = null;
            return Location.Value;
        }

        /// <summary>
        /// Creates a fresh watcher, polls every 200 ms until permission is no longer Unknown, and
        /// subscribes both handlers before Start. Start(true) suppresses the permission prompt.
        /// </summary>
        private void StartGeoService()
        {
            ConnectionStatus.Value = GeoLocationConnectionStatus.Connecting;
            _watcher = new GeoCoordinateWatcher();
            Status.Value = _watcher.Status;
            while (_watcher.Permission == GeoPositionPermission.Unknown)
            {
                Thread.Sleep(200);
            }
            Console.WriteLine($"GeoLocation Permission : {_watcher.Permission}");
            Status.Value = _watcher.Status;
            _watcher.StatusChanged += OnGeoCoordinateWatcherStatusChanged;
            _watcher.PositionChanged += OnGeoCoordinateWatcherPositionChanged;
            _watcher.Start(true);
            Status.Value = _watcher.Status;
            // Gives up only when permission is not Granted and the status is not Ready. For
            // example, Denied with status NoData stops the watcher, clears Location, wakes any
            // waiter and reports Disabled.
            if (_watcher.Permission != GeoPositionPermission.Granted && _watcher.Status != GeoPositionStatus.Ready)
            {
                StopGeoService();
                Location.Value = null;
                _signal?.Set();
                ConnectionStatus.Value = GeoLocationConnectionStatus.Disabled;
            }
        }

        /// <summary>
        /// Unsubscribes before stopping so the disposed watcher's events no longer reach the
        /// handlers; with no watcher it does nothing, so repeated calls are harmless.
        /// </summary>
        private void StopGeoService()
        {
            if (_watcher == null)
            {
                return;
            }

            _watcher.StatusChanged -= OnGeoCoordinateWatcherStatusChanged;
            _watcher.PositionChanged -= OnGeoCoordinateWatcherPositionChanged;
            _watcher.Stop();
            _watcher.Dispose();
            _watcher = null;
        }

        /// <summary>
        /// Status is mirrored for every change, including Initializing and Ready.
        /// </summary>
        private void OnGeoCoordinateWatcherStatusChanged(object sender, GeoPositionStatusChangedEventArgs e)
        {
            Status.Value = e.Status;
            Console.WriteLine($"GeoLocation Status : {e.Status}");
            // Initializing and Ready mean a fix is coming through PositionChanged, so nothing is
            // cleared here.
            if (e.Status == GeoPositionStatus.Ready || e.Status == GeoPositionStatus.Initializing)
            {
                return;
            }

            // Every other status, NoData or Disabled, clears the location and reports an error.
            Location.Value = null;
            ConnectionStatus.Value = GeoLocationConnectionStatus.Disabled;
            _signal?.Set();
        }

        /// <summary>
        /// Location is cleared and then set only for a known coordinate, so an unknown fix leaves
        /// it null; stopping the watcher here means each start yields at most one position.
        /// </summary>
        private void OnGeoCoordinateWatcherPositionChanged(object sender, GeoPositionChangedEventArgs<GeoCoordinate> e)
        {
            GeoCoordinate coord = e.Position.Location;
            Console.WriteLine($"GeoLocation Latitude: {coord.Latitude}, Longitude: {coord.Longitude}, Accuracy: {coord.HorizontalAccuracy}");
            Location.Value = null;
            if (!coord.IsUnknown)
            {
                Location.Value = coord;
            }
            StopGeoService();
            // Raised with null event args, even when the coordinate was unknown and Location stays
            // null.
            LocationReceived?.Invoke(this, null);
            ConnectionStatus.Value = GeoLocationConnectionStatus.Connected;
            // The signal is set last, after Location and ConnectionStatus are final, so a blocked
            // TryGetGeoCoordinate returns the settled value.
            _signal?.Set();
        }

        /// <summary>
        /// A null or unknown coordinate gives two null strings.
        /// </summary>
        public void Format(GeoCoordinate coordinate, out string latitude, out string longitude)
        {
            latitude = null;
            longitude = null;

            if (coordinate == null || coordinate.IsUnknown)
            {
                return;
            }
            Format(coordinate.Latitude, coordinate.Longitude, out latitude, out longitude);
        }

        /// <summary>
        /// The hemisphere letter comes from the sign, so zero counts as N or E. The absolute value
        /// is then split into whole degrees, whole minutes, and seconds rounded to one decimal.
        /// Example: latitude -45.5125 gives S; 0.5125 × 60 = 30.75, so 30 minutes; 0.75 × 60 = 45.0
        /// seconds; result 45° 30' 45" S. Numbers are formatted with the current culture.
        /// </summary>
        public static void Format(double latitude, double longitude, out string latitudeFormatted, out string longitudeFormatted)
        {
            char cLat = (latitude < 0 ? 'S' : 'N');
            char cLon = (longitude < 0 ? 'W' : 'E');

            longitude = Math.Abs(longitude);
            latitude = Math.Abs(latitude);

            double lonDegree = Math.Floor(longitude);
            double latDegree = Math.Floor(latitude);

            double lonTemp = (longitude - lonDegree) * 60;
            double latTemp = (latitude - latDegree) * 60;

            double lonMinute = Math.Floor(lonTemp);
            double latMinute = Math.Floor(latTemp);

            double lonSecond = Math.Round((lonTemp - lonMinute) * 60, 1);
            double latSecond = Math.Round((latTemp - latMinute) * 60, 1);

            latitudeFormatted = $"{latDegree}° {latMinute}' {latSecond}\" {cLat}";
            longitudeFormatted = $"{lonDegree}° {lonMinute}' {lonSecond}\" {cLon}";
        }

        /// <summary>
        /// Returns null unless the service is enabled, CanExtractSetup is set and the last status
        /// is Ready. Otherwise it clears CanExtractSetup, so another extraction needs it set again,
        /// and it blocks for a fresh fix.
        /// </summary>
        public GeoCoordinateSetup ExtractSetup()
        {
            if (!IsEnabled.Value || !CanExtractSetup || Status.Value != GeoPositionStatus.Ready)
            {
                return null;
            }
            CanExtractSetup = false;
            GeoCoordinate coord = TryGetGeoCoordinate();
            // A failed or unknown fix leaves Location null, so no setup is returned.
            if (coord != null)
            {
                return new GeoCoordinateSetup { Latitude = coord.Latitude, Longitude = coord.Longitude };
            }

            return null;
        }

        /// <summary>
        /// A null setup clears SetupLocation instead of building a coordinate.
        /// </summary>
        public void ApplySetup(GeoCoordinateSetup setup)
        {
            if (setup == null)
            {
                SetupLocation.Value = null;
                return;
            }
            SetupLocation.Value = new GeoCoordinate(setup.Latitude, setup.Longitude);
        }

        /// <summary>
        /// Calls ExtractSetup, so it can block for a new fix and clears CanExtractSetup; the
        /// argument is compared with whatever that returns, including null, and must itself be
        /// non-null.
        /// </summary>
        public bool CompareSetup(GeoCoordinateSetup setupToCompare)
        {
            return setupToCompare.Equals(ExtractSetup());
        }

        /// <summary>
        /// Scans every Plug and Play entity through WMI for the first one whose class GUID contains
        /// a fixed value and whose name contains one of two fixed substrings; that device's
        /// ConfigManagerErrorCode decides the result.
        /// </summary>
        private static bool GetIsDeviceDriverEnabled()
        {
            bool isEnabled = false;
            ManagementObjectSearcher ms = new ManagementObjectSearcher(new SelectQuery("Win32_PnPentity"));
            foreach (ManagementObject mo in ms.Get())
            {
                // An exception while reading one entity skips only that entity.
                try
                {
                    string deviceName = mo["Name"]?.ToString();
                    if (deviceName == null)
                    {
                        continue;
                    }

                    string classGuid = mo["ClassGuid"]?.ToString();
                    if (classGuid == null)
                    {
                        continue;
                    }

                    // Entities lacking a name, class or error code, or not matching the class and
                    // name filters, are passed over.
                    if (!classGuid.Contains("5175d334-c371-4806-b3ba-71fd53c9258d")
                        || (!deviceName.Contains("u-blox") && !deviceName.Contains("gpsdirect")))
                    {
                        continue;
                    }

                    string errorCode = mo["ConfigManagerErrorCode"]?.ToString();
                    if (errorCode == null)
                    {
                        continue;
                    }

                    // Any error code other than this one value counts as enabled, and the scan
                    // stops at the first matching device.
                    isEnabled = !errorCode.Equals("22");
                    break;
                }
                catch
                {
                }
            }
            // With no matching device, the result stays false.
            return isEnabled;
        }
    }

    public static class PositionUnitHelper
    {
        /// <summary>
        /// Maps an axis type to its unit; any axis type not listed throws NotSupportedException.
        /// </summary>
        public static UnitType GetPositionUnit(AxisType axisType)
        {
            switch (axisType)
            {
                case AxisType.Amplitude:
                    return UnitType.Percent;
                case AxisType.UncorrectedUltrasound:
                    return UnitType.Degree;
                case AxisType.Scan:
                case AxisType.VolumetricScan:
                case AxisType.Index:
                case AxisType.VolumetricIndex:
                case AxisType.VolumetricDepth:
                case AxisType.ScanPlanVolumetricScan:
                case AxisType.ScanPlanVolumetricIndex:
                    return UnitType.Millimeter;
                case AxisType.Angle:
                case AxisType.ScanPlanVolumetricDepth:
                    return UnitType.Degree;
                case AxisType.Vpa:
                    return UnitType.None;
                case AxisType.Ultrasound:
                    return UnitType.Microsecond;
                default:
                    throw new NotSupportedException($"AxisType not supported {axisType}");
            }
        }
    }
}
