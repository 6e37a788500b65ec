/*
 * Describes the hardware platform through observable properties: a power source holding batteries,
 * the device temperature, display brightness and auto-start control. It also offers commands for
 * shutdown and the pause LED, and events for shutdown requests, emergency shutdowns and alerts.
 * The errors carried by the alert events are named by PlatformError. The about list describes
 * installed components, each tagged with an AboutComponentType.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.PlatformAccess
{
    public enum ChargingStatus
    {
        NotCharging,
        Charging,
        /// <summary>
        /// Charging has three states rather than on and off, so a consumer cannot treat charging
        /// status as a plain boolean.
        /// </summary>
        TooHotToCharge
    }

    public enum PoweringStatus
    {
        NotPowering,
        Powering
    }

    public interface IBattery
    {
        BatteryIdentifier Identifier { get; }
        IValueProperty<bool> IsPresent { get; }
        INumericProperty<double> ChargeLevel { get; }
        INumericProperty<double> Temperature { get; }
        INumericProperty<double> RemainingChargeTime { get; }
        INumericProperty<double> RemainingTime { get; }
        IChoiceProperty<ChargingStatus> ChargingStatus { get; }
        IChoiceProperty<PoweringStatus> PoweringStatus { get; }
    }

    public interface IPowerSource
    {
        /// <summary>
        /// Each battery is keyed by a BatteryIdentifier, the same type that IBattery.Identifier
        /// returns.
        /// </summary>
        IReadOnlyDictionary<BatteryIdentifier, IBattery> Batteries { get; }
        INumericProperty<double> CombinedChargeLevel { get; }
        INumericProperty<double> TotalRemainingLifeTime { get; }
        INumericProperty<double> TotalRemainingChargeTime { get; }
        IValueProperty<bool> IsPluggedIn { get; }
    }

    public interface IDeviceTemperature
    {
        INumericProperty<double> DeviceTemperature { get; }
    }

    public interface IDisplay
    {
        INumericProperty<double> Brightness { get; }
    }

    public interface IAutoStart
    {
        void EnableAutoStart();
        void DisableAutoStart();
        bool IsAutoStartEnabled();
    }

    public interface IComponentInfo
    {
        ulong Id { get; }
        string Name { get; }
        string Version { get; }
        string Compatibility { get; }
        AboutComponentType ComponentType { get; }
    }

    public interface IPlatform
    {
        IPowerSource PowerSource { get; }
        IDeviceTemperature Temperature { get; }
        IDisplay Display { get; }
        IAutoStart AutoStart { get; }

        /// <summary>
        /// Shuts down the platform
        /// </summary>
        /// <param name="delayInSecond">How long in seconds to delay the shutdown.</param>
        void Shutdown(double delayInSecond);

        void TurnOnPauseLed();
        void TurnOffPauseLed();

        /// <summary>
        /// This is a plain EventHandler with no payload, unlike the two events below, which carry
        /// PlatformErrorEventArgs.
        /// </summary>
        event EventHandler ShutDownRequest;
        event EventHandler<PlatformErrorEventArgs> OnEmergencyShutDown;
        event EventHandler<PlatformErrorEventArgs> OnPlatformAlert;

        /// <summary>
        /// A read-only list of component descriptions, each carrying an id, name, version,
        /// compatibility and type.
        /// </summary>
        IReadOnlyList<IComponentInfo> AboutComponents { get; }
    }

    public enum PlatformError
    {
        DeviceTemperatureTooHigh,
        BatteryChargeTooLow,
        BatteryTooHotToOperate
    }

    public enum AboutComponentType
    {
        LowLevelPackage,
        SystemUpdate,
        OSImage,
        OSPatch,
        OSUpdate
    }
}
