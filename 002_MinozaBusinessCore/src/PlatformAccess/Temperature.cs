namespace Minoza.BusinessCore.PlatformAccess
{
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Builder;
    using Minoza.BusinessCore.Diagnostic;
    using Minoza.BusinessCore.PlatformAccess.Interface;
    using System;

    /// <summary>
    /// <see cref="IDeviceTemperature"/>
    /// </summary>
    internal sealed class Temperature : IDeviceTemperature, IDisposable
    {
        /// <summary>
        /// HSG device temperature.
        /// </summary>
        private readonly global::HALServiceGatewayBridge.IDeviceTemperature _hsgDeviceTemperature;

        /// <summary>
        /// Device temperature value.
        /// </summary>
        private readonly BoundedValue<double> _deviceTemperature;

        /// <summary>
        /// Device temperature event level.
        /// </summary>
        private readonly ObservableValue<EventLevel> _deviceTemperatureEventLevel;

        /// <summary>
        /// Gets a value indicating the current temperature of the device.
        /// </summary>
        public IBoundedValue<double> DeviceTemperature => _deviceTemperature;

        /// <summary>
        /// Gets a value indicating the event level of the device temperature.
        /// </summary>
        public IObservableValue<EventLevel> DeviceTemperatureEventLevel => _deviceTemperatureEventLevel;

        /// <summary>
        /// Handlers attached to OnWarningLevel.
        /// </summary>
        private EventHandler<PlatformErrorEventArgs> _onWarningLevel;

        /// <summary>
        /// This is raised from UpdateValues; a handler attached after a critical level was already
        /// reported, e.g. by the first call inside the constructor, still receives it.
        /// </summary>
        internal event EventHandler<PlatformErrorEventArgs> OnWarningLevel
        {
            add
            {
                _onWarningLevel += value;
                RaiseCriticalLevel(value);
            }

            remove
            {
                _onWarningLevel -= value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Temperature"/> class.
        /// </summary>
        public Temperature(global::HALServiceGatewayBridge.IDeviceTemperature hsgDeviceTemperature)
        {
            _hsgDeviceTemperature = hsgDeviceTemperature;
            // The boundary is absolute zero with no maximum, so only impossible readings are
            // logged as out of bounds.
            _deviceTemperature = new BoundedValueBuilder<double>()
                    .SetMinimumBoundary(-273.15)
                    .SetValue(0)
                    .SetUnitType(UnitType.Celsius)
                    .SetReadOnly(true)
                    .BuildResult(nameof(DeviceTemperature));

            _deviceTemperatureEventLevel = new ObservableValueBuilder<EventLevel>()
                    .SetReadOnly(true)
                    .SetValue(EventLevel.Normal)
                    .BuildResult(nameof(DeviceTemperatureEventLevel));
            // The first read must precede the subscription so that values are defined before
            // change signals arrive.
            UpdateValues();

            _hsgDeviceTemperature.GetSignalerOnDeviceTemperatureChange().Subscribe(UpdateValues);
        }

        public void Dispose()
        {
            _hsgDeviceTemperature.GetSignalerOnDeviceTemperatureChange().Unsubscribe(UpdateValues);
        }

        /// <summary>
        /// Updates the values using the hardware device temperature instance.
        /// </summary>
        private void UpdateValues()
        {
            // The critical check runs before the new reading is stored, so the emergency shutdown
            // path starts first.
            ValidateWarningEventLevel();
            double newDeviceTemperature = _hsgDeviceTemperature.GetDeviceTemperature();

            // An out-of-bound reading is logged but still stored below.
            if (_deviceTemperature.IsValueOutOfBound(newDeviceTemperature))
            {
                DiagnosticSingleton.Instance.Logger.LogWarning($"Device temperature value out of bounds: {newDeviceTemperature}", nameof(UpdateValues));
            }

            _deviceTemperature.SetValue(newDeviceTemperature);
            _deviceTemperatureEventLevel.SetValue((EventLevel)_hsgDeviceTemperature.GetDeviceTemperatureEventLevel());

            DiagnosticSingleton.Instance.Logger.LogInformation($"DeviceTemperature state set to: Temperature: {_deviceTemperature.Value}, TemperatureEventLevel: {_deviceTemperatureEventLevel.Value}", nameof(UpdateValues));
        }

        private void ValidateWarningEventLevel()
        {
            DiagnosticSingleton.Instance.Logger.LogInformation($"DeviceTemperature EventLevel: {_hsgDeviceTemperature.GetDeviceTemperatureEventLevel()}", nameof(ValidateWarningEventLevel));

            // The hardware level is read twice, once for the log and once here, so the two can
            // differ if it changes between the calls.
            RaiseCriticalLevel(_onWarningLevel);
        }

        private void RaiseCriticalLevel(EventHandler<PlatformErrorEventArgs> handler)
        {
            if (_hsgDeviceTemperature.GetDeviceTemperatureEventLevel() == HALServiceGatewayBridge.EventLevel.CriticalOperation)
            {
                handler?.Invoke(this, new PlatformErrorEventArgs(PlatformError.HotDevice));
            }
        }
    }
}
