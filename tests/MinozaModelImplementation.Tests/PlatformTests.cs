/*
 * Checks the model's platform wrappers: the power source and temperature read through
 * NullPlatform, a battery wrapper over a business battery defined in this test, the free disk
 * space, version-string parsing, and the location service under its debug switch. LocalSettings
 * and BusinessBattery supply fixed values, so each assertion follows directly from them.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.PlatformAccess.Interface;
using Minoza.BusinessCore.PlatformAccess.NullPlatform;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.File;
using Minoza.Model.PlatformAccess;
using Minoza.Model.Version;
using Xunit;
using Battery = Minoza.Model.PlatformAccess.Battery;
using BatteryIdentifier = Minoza.BusinessCore.PlatformAccess.Interface.BatteryIdentifier;
using IBattery = Minoza.BusinessCore.PlatformAccess.Interface.IBattery;
using ChargingStatus = Minoza.Model.PlatformAccess.ChargingStatus;

namespace MinozaModelImplementation.Tests
{
    public class PlatformTests
    {
        [Fact]
        public void ThePlatformAnswersChargeTemperatureBatteryDiskSpaceVersionAndLocationService()
        {
            // Through NullPlatform, Platform reports a combined charge of 100, plugged in, and 25
            // °C.
            var platform = new Platform(new NullPlatform());
            Assert.Equal(100.0, platform.PowerSource.CombinedChargeLevel.Value, 6);
            Assert.True(platform.PowerSource.IsPluggedIn.Value);
            Assert.Equal(25.0, platform.Temperature.DeviceTemperature.Value, 6);

            // Battery wraps the BusinessBattery below. Charging with a warning charging event
            // level reads as TooHotToCharge, and the 80 % charge passes straight through.
            var battery = new Battery(new BusinessBattery());
            Assert.Equal(80.0, battery.ChargeLevel.Value, 6);
            Assert.Equal(ChargingStatus.TooHotToCharge, battery.ChargingStatus.Value);

            // Only the sign is checked, because the amount of free space depends on the machine.
            Assert.True(HardDiskTool.GetAvailableFreeSpace() > 0);

            // The "-beta" part of the string marks the version as a beta, which is then not a
            // stable version.
            var version = VersionInformation.FromFullSoftwareVersionString("2.3.1-beta.45");
            Assert.True(version.IsBetaVersion);
            Assert.False(version.IsStableVersion);

            // Mono has no device query (WMI): the debug switch keeps the location service off,
            // and a saved choice to use it then reads false.
            DebugOptions.DisableGeoLocationServices = true;
            // With the debug switch set just above, the service is neither activated nor enabled,
            // even though the settings ask for it.
            var location = new GeoLocation(new LocalSettings { IsGeoLocationEnabled = true });
            Assert.False(location.IsServiceActivated.Value);
            Assert.False(location.IsEnabled.Value);
        }

        /// <summary>
        /// LocalSettings keeps its values in memory only; Save does nothing.
        /// </summary>
        private sealed class LocalSettings : ILocalSettings
        {
            public bool IsGeoLocationEnabled { get; set; }
            public string LastTraceabilityForm { get; set; }
            public void Save() { }
        }

        /// <summary>
        /// A battery that is charging and reports a charging warning, at 80 %.
        /// </summary>
        private sealed class BusinessBattery : IBattery
        {
            /// <summary>
            /// Every other property is created once, at construction. Identifier alone builds a new
            /// value on each read.
            /// </summary>
            public BatteryIdentifier Identifier => new BatteryIdentifier("1");
            public IObservableValue<bool> IsPresent { get; } = Observable(true);
            public IBoundedValue<double> Temperature { get; } = Bounded(30, UnitType.Celsius);
            public IBoundedValue<double> ChargeLevel { get; } = Bounded(80, UnitType.Percent);
            public IBoundedValue<double> RemainingChargeTime { get; } = Bounded(600, UnitType.Second);
            public IBoundedValue<double> RemainingTime { get; } = Bounded(3600, UnitType.Second);
            public IObservableValue<EventLevel> ChargingEventLevel { get; } = Observable(EventLevel.Warning);
            public IObservableValue<EventLevel> OperatingEventLevel { get; } = Observable(EventLevel.Normal);
            public IObservableValue<EventLevel> ChargeEventLevel { get; } = Observable(EventLevel.Normal);
            public IObservableValue<bool> IsCharging { get; } = Observable(true);
            public IObservableValue<bool> IsPowering { get; } = Observable(false);

            /// <summary>
            /// Observable names each value after its type, and Bounded names each after its unit;
            /// the tests read only the value and the unit.
            /// </summary>
            private static IObservableValue<T> Observable<T>(T value) => new ObservableValueBuilder<T>().SetValue(value).BuildResult(typeof(T).Name);

            private static IBoundedValue<double> Bounded(double value, UnitType unit) => new BoundedValueBuilder<double>().SetValue(value).SetUnitType(unit).BuildResult(unit.ToString());
        }
    }
}
