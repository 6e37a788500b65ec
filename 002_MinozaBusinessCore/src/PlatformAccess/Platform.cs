/*
 * Builds the platform object from the hardware bridge. It wraps the power source, device
 * temperature and display, and lists the reported components. It turns bridge shutdown signals
 * into ShutDownRequestRaised. A critical warning from the power source or device temperature
 * raises OnEmergencyShutDown and then asks the bridge to shut down with no delay. Dispose releases
 * the power source, temperature and shutdown signal subscriptions, and the pause LED methods
 * switch two LED pins together.
 */
namespace Minoza.BusinessCore.PlatformAccess
{
    using Minoza.BusinessCore.PlatformAccess.Interface;
    using PlatformErrorEventArgs = Minoza.BusinessCore.PlatformAccess.Interface.PlatformErrorEventArgs;
    using IPowerSource = Minoza.BusinessCore.PlatformAccess.Interface.IPowerSource;
    using IPlatform = Minoza.BusinessCore.PlatformAccess.Interface.IPlatform;
    using IDisplay = Minoza.BusinessCore.PlatformAccess.Interface.IDisplay;
    using IDeviceTemperature = Minoza.BusinessCore.PlatformAccess.Interface.IDeviceTemperature;
    using Minoza.Model.PlatformAccess;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// <see cref="IPlatform"/>
    /// </summary>
    public sealed class Platform : IPlatform, IDisposable
    {
        /// <summary>
        /// HSG platform.
        /// </summary>
        private readonly global::HALServiceGatewayBridge.IPlatform _hsgPlatform;
        /// <summary>
        /// This pin configuration is used only by the pause LED methods to reach the LED list.
        /// </summary>
        private readonly global::HALServiceGatewayBridge.IPhysicalPinConfig _hsgPinConfig;

        /// <summary>
        /// <see cref="IPowerSource"/>
        /// </summary>
        private readonly PowerSource _powerSource;

        /// <summary>
        /// <see cref="IDeviceTemperature"/>
        /// </summary>
        private readonly Temperature _deviceTemperature;

        /// <summary>
        /// <see cref="IDisplay"/>
        /// </summary>
        private readonly Display _display;

        /// <summary>
        /// <see cref="Platform.PowerSource"/>
        /// <see cref="IPowerSource"/>
        /// </summary>
        public IPowerSource PowerSource => _powerSource;

        /// <summary>
        /// <see cref="Platform.DeviceTemperature"/>
        /// <see cref="IDeviceTemperature"/>
        /// </summary>
        public IDeviceTemperature DeviceTemperature => _deviceTemperature;

        /// <summary>
        /// Stays null when the bridge returns no component list, because the constructor returns
        /// before assigning it.
        /// </summary>
        public IReadOnlyList<IComponentInfo> AboutComponents { get; }

        /// <summary>
        /// <see cref="Platform.Display"/>
        /// <see cref="IDisplay"/>
        /// </summary>
        public IDisplay Display => _display;

        /// <summary>
        /// Raised once for each shutdown request signal from the bridge; the platform does not shut
        /// itself down in response.
        /// </summary>
        public event EventHandler ShutDownRequestRaised;

        /// <summary>
        /// Raised just before the immediate shutdown, carrying the error reported as low battery,
        /// hot battery or hot device.
        /// </summary>
        public event EventHandler<PlatformErrorEventArgs> OnEmergencyShutDown;

        /// <summary>
        /// Initializes a new instance of the <see cref="Platform"/> class.
        /// </summary>
        public Platform(global::HALServiceGatewayBridge.IPlatform hsgPlatform, global::HALServiceGatewayBridge.IPhysicalPinConfig pinConfig)
        {
            // PowerSource and Temperature subscribe to hardware signals in their constructors and
            // may raise a warning at once. Handlers attached below still receive a critical level
            // reported during construction.
            _hsgPlatform = hsgPlatform;
            _powerSource = new PowerSource(_hsgPlatform.GetPowerSource());
            _deviceTemperature = new Temperature(_hsgPlatform.GetDeviceTemperature());
            _hsgPinConfig = pinConfig;
            // Building the display may already write a corrected brightness to the bridge.
            _display = new Display(_hsgPlatform.GetDisplay());

            // These subscriptions are made before the component list is read, so an early return
            // on a null list still leaves them in place.
            _hsgPlatform.GetSignalerOnShutDownRequest().Subscribe(OnSignalerOnShutDownRaised);
            // While the constructor runs, OnEmergencyShutDown cannot have subscribers yet, so a
            // critical level replayed here only leads to the shutdown request.
            _powerSource.OnWarningLevel += OnWarningLevel;
            _deviceTemperature.OnWarningLevel += OnWarningLevel;

            // Each bridge component maps to one ComponentInfo, and an empty list gives an empty
            // AboutComponents.
            List<global::HALServiceGatewayBridge.IComponentInfo> hsgComponents = hsgPlatform.GetComponents();
            if (hsgComponents is null)
            {
                return;
            }

            // The cast to the model interface lets the list be stored as IReadOnlyList, and ToList
            // fixes the contents at construction.
            var frameComponents = hsgComponents.Select((global::HALServiceGatewayBridge.IComponentInfo hsgComponent) => { return new ComponentInfo(hsgComponent); }).Cast<Model.PlatformAccess.IComponentInfo>().ToList();
            AboutComponents = frameComponents;
        }

        /// <summary>
        /// Shared by the power source and the device temperature. Each critical report is handled
        /// separately, so a low and a hot battery in one update raise the event and request
        /// shutdown twice.
        /// </summary>
        private void OnWarningLevel(object sender, PlatformErrorEventArgs e)
        {
            OnEmergencyShutDown?.Invoke(this, e);
            Shutdown(0);
        }

        /// <summary>
        /// The display needs no disposal because it subscribes to nothing, and the batteries are
        /// disposed through the power source.
        /// </summary>
        public void Dispose()
        {
            _deviceTemperature.Dispose();
            _powerSource.Dispose();
            _hsgPlatform.GetSignalerOnShutDownRequest().Unsubscribe(OnSignalerOnShutDownRaised);
        }

        /// <see cref="IPlatform.Reboot(double)"/>
        public void Reboot(double delayInSecond)
        {
            _hsgPlatform.Reboot(delayInSecond);
        }

        /// <see cref="IPlatform.Shutdown(double)"/>
        public void Shutdown(double delayInSecond)
        {
            // Also reached with a delay of 0 from OnWarningLevel.
            _hsgPlatform.Shutdown(delayInSecond);
        }

        private void OnSignalerOnShutDownRaised()
        {
            ShutDownRequestRaised?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Both pause LED pins are switched on, pin B before pin A, and turning them off uses the
        /// same order.
        /// </summary>
        public void TurnOnPauseLed()
        {
            // The LED list is fetched again on each call instead of being kept.
            global::HALServiceGatewayBridge.ILedList ledList = _hsgPinConfig.Leds();
            global::HALServiceGatewayBridge.ILed pauseLedA = ledList.Get(global::HALServiceGatewayBridge.PinType.IoBoxMonitoringI_O51);
            global::HALServiceGatewayBridge.ILed pauseLedB = ledList.Get(global::HALServiceGatewayBridge.PinType.IoBoxMonitoringI_O52);
            pauseLedB.Write(global::HALServiceGatewayBridge.Power.On);
            pauseLedA.Write(global::HALServiceGatewayBridge.Power.On);
        }

        public void TurnOffPauseLed()
        {
            global::HALServiceGatewayBridge.ILedList ledList = _hsgPinConfig.Leds();
            global::HALServiceGatewayBridge.ILed pauseLedA = ledList.Get(global::HALServiceGatewayBridge.PinType.IoBoxMonitoringI_O51);
            global::HALServiceGatewayBridge.ILed pauseLedB = ledList.Get(global::HALServiceGatewayBridge.PinType.IoBoxMonitoringI_O52);
            pauseLedB.Write(global::HALServiceGatewayBridge.Power.Off);
            pauseLedA.Write(global::HALServiceGatewayBridge.Power.Off);
        }
    }
}
