// Stand-in for the maker's native HAL service gateway bridge (HALServiceGatewayBridge.dll): the
// instrument platform (power source and batteries, device temperature, display, components,
// shutdown and reboot) and its physical pins (LEDs).
using System.Collections.Generic;

namespace HALServiceGatewayBridge
{
    public interface IPlatform
    {
        IPowerSource GetPowerSource();
        IDeviceTemperature GetDeviceTemperature();
        IDisplay GetDisplay();
        ISignaler GetSignalerOnShutDownRequest();
        List<IComponentInfo> GetComponents();
        void Reboot(double delayInSecond);
        void Shutdown(double delayInSecond);
    }

    // Same order as BusinessCore's EventLevel, which it is cast to by value.
    public enum EventLevel
    {
        Normal,
        Beep,
        Message,
        Warning,
        CriticalOperation
    }

    public interface IPowerSource
    {
        IEnumerable<IBattery> GetBatteries();
        ISignaler GetSignalerOnPowerSourceChange();
        double GetAverageTimeToEmptyTotal();
        EventLevel GetPowerEventLevel();
        EventLevel GetTemperatureEventLevel();
        bool IsPowerByBatteries();
        bool IsPowerByDc();
    }

    public interface IBattery
    {
        string GetId();
        ISignaler GetSignalerOnBatteryStateChange();
        bool IsPresent();
        bool IsCharging();
        bool IsPowering();
        double GetTemperature();
        double GetChargeLevel();
        double GetRemainingChargeTime();
        double GetRemainingTime();
        EventLevel GetChargingEventLevel();
        EventLevel GetOperatingEventLevel();
        EventLevel GetChargeEventLevel();
    }

    public interface IDeviceTemperature
    {
        ISignaler GetSignalerOnDeviceTemperatureChange();
        double GetDeviceTemperature();
        EventLevel GetDeviceTemperatureEventLevel();
    }

    public interface IDisplay
    {
        double GetPermanentBrightness();
        void SetPermanentBrightness(double brightnessInPercentage);
    }

    // Same members as the Model's AboutComponentType.
    public enum AboutComponentType
    {
        LowLevelPackage,
        SystemUpdate,
        OSImage,
        OSPatch,
        OSUpdate
    }

    public interface IComponentInfo
    {
        ulong Id { get; }
        string Name { get; }
        string Version { get; }
        string Compatibility { get; }
        AboutComponentType ComponentType { get; }
    }

    public interface IPhysicalPinConfig
    {
        ILedList Leds();
    }

    public enum PinType
    {
        IoBoxMonitoringI_O51,
        IoBoxMonitoringI_O52
    }

    public enum Power
    {
        Off,
        On
    }

    public interface ILedList
    {
        ILed Get(PinType pin);
    }

    public interface ILed
    {
        void Write(Power power);
    }
}
