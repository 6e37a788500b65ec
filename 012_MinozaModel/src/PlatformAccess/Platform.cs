/*
 * Adapts the business platform to the model interface. The constructor wraps the power source,
 * device temperature and display, and creates a flag-file AutoStart. It relays business events in
 * three ways. Shutdown requests are subscribed directly on the business event. Emergency shutdowns
 * are re-raised with the business error mapped to the model PlatformError. Warning levels on
 * device temperature, battery charge and battery operating temperature each raise OnPlatformAlert.
 * Shutdown and the pause LED calls pass straight through to the business platform.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.PlatformAccess.Interface;

using BusinessPlatform = Minoza.BusinessCore.PlatformAccess.Interface.IPlatform;

namespace Minoza.Model.PlatformAccess;

public class Platform : IPlatform
{
    private readonly BusinessPlatform _businessPlatform;
    private readonly AutoStart _autoStart;

    public IPowerSource PowerSource { get; }

    public IDeviceTemperature Temperature { get; }

    public IDisplay Display { get; }

    public IAutoStart AutoStart => _autoStart;

    public IReadOnlyList<IComponentInfo> AboutComponents => _businessPlatform.AboutComponents;

    /// <summary>
    /// Handlers are attached to the business event itself, so they receive whatever sender the
    /// business platform passes, not this wrapper.
    /// </summary>
    public event EventHandler ShutDownRequest
    {
        add => _businessPlatform.ShutDownRequestRaised += value;
        remove => _businessPlatform.ShutDownRequestRaised -= value;
    }

    public event EventHandler<PlatformErrorEventArgs> OnEmergencyShutDown;

    public event EventHandler<PlatformErrorEventArgs> OnPlatformAlert;

    public Platform(BusinessPlatform businessPlatform)
    {
        if (businessPlatform == null)
        {
            throw new ArgumentNullException(nameof(businessPlatform));
        }

        _autoStart = new AutoStart();
        _businessPlatform = businessPlatform;

        PowerSource = new PowerSource(businessPlatform.PowerSource);
        Temperature = new Temperature(businessPlatform.DeviceTemperature);
        Display = new Display(businessPlatform.Display);

        // Subscriptions are made after the wrappers are built, and they are not removed anywhere
        // in this class.
        _businessPlatform.DeviceTemperature.DeviceTemperatureEventLevel.ValueChanged += OnDeviceTemperatureEventLevelChanged;
        _businessPlatform.PowerSource.ChargeEventLevel.ValueChanged += OnChargeEventLevelChanged;
        _businessPlatform.PowerSource.OperatingTemperatureEventLevel.ValueChanged += OnBatteriesOperatingTemperatureEventLevelChanged;

        _businessPlatform.OnEmergencyShutDown += OnBusinessEmergencyShutDown;
    }

    public void Shutdown(double delayInSecond)
    {
        _businessPlatform.Shutdown(delayInSecond);
    }
    
    public void TurnOnPauseLed()
    {
        _businessPlatform.TurnOnPauseLed();
    }

    public void TurnOffPauseLed()
    {
        _businessPlatform.TurnOffPauseLed();
    }

    /// <summary>
    /// Converts before raising, so an unmapped business error throws out of this handler and
    /// OnEmergencyShutDown is not raised.
    /// </summary>
    private void OnBusinessEmergencyShutDown(object sender, Minoza.BusinessCore.PlatformAccess.Interface.PlatformErrorEventArgs e)
    {
        var error = ConvertPlatformError(e.Error);
        OnEmergencyShutDown?.Invoke(this, new PlatformErrorEventArgs(error));
    }

    /// <summary>
    /// Alerts fire only when the new level is Warning; a change to any other level raises nothing.
    /// The same holds for the two battery handlers below.
    /// </summary>
    private void OnDeviceTemperatureEventLevelChanged(object sender, EventArgs e)
    {
        if (_businessPlatform.DeviceTemperature.DeviceTemperatureEventLevel.Value == EventLevel.Warning)
        {
            OnPlatformAlert?.Invoke(this, new PlatformErrorEventArgs(PlatformError.DeviceTemperatureTooHigh));
        }
    }

    private void OnChargeEventLevelChanged(object sender, EventArgs e)
    {
        if (_businessPlatform.PowerSource.ChargeEventLevel.Value == EventLevel.Warning)
        {
            OnPlatformAlert?.Invoke(this, new PlatformErrorEventArgs(PlatformError.BatteryChargeTooLow));
        }
    }
    
    private void OnBatteriesOperatingTemperatureEventLevelChanged(object sender, EventArgs e)
    {
        if (_businessPlatform.PowerSource.OperatingTemperatureEventLevel.Value == EventLevel.Warning)
        {
            OnPlatformAlert?.Invoke(this, new PlatformErrorEventArgs(PlatformError.BatteryTooHotToOperate));
        }
    }

    /// <summary>
    /// Maps the business errors HotDevice, HotBattery and LowBattery to their model counterparts;
    /// any other value throws ArgumentOutOfRangeException.
    /// </summary>
    private static PlatformError ConvertPlatformError(Minoza.BusinessCore.PlatformAccess.Interface.PlatformError businessError)
    {
        return businessError switch
               {
                   Minoza.BusinessCore.PlatformAccess.Interface.PlatformError.HotDevice                => PlatformError.DeviceTemperatureTooHigh,
                   Minoza.BusinessCore.PlatformAccess.Interface.PlatformError.HotBattery => PlatformError.BatteryTooHotToOperate,
                   Minoza.BusinessCore.PlatformAccess.Interface.PlatformError.LowBattery                   => PlatformError.BatteryChargeTooLow,
                   _                                                                                          => throw new ArgumentOutOfRangeException(nameof(businessError), businessError, null)
               };
    }
}
