namespace Minoza.BusinessCore.PlatformAccess
{
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Builder;
    using Minoza.BusinessCore.Diagnostic;
    using Minoza.BusinessCore.PlatformAccess.Interface;
    using IBattery = Minoza.BusinessCore.PlatformAccess.Interface.IBattery;
    using BatteryIdentifier = Minoza.BusinessCore.PlatformAccess.Interface.BatteryIdentifier;
    using Minoza.Model.PlatformAccess;
    using System;

    /// <summary>
    /// Exposes one hardware battery as observable values, refreshed on construction and on every
    /// battery state change signal. Dispose must be called to drop that subscription, or the
    /// hardware signaler keeps this instance alive and keeps calling it.
    /// </summary>
    internal sealed class Battery : IBattery, IDisposable
    {
        #region Variables
        /// <summary>
        /// HALServiceGatewayBridge battery
        /// </summary>
        private readonly HALServiceGatewayBridge.IBattery _hsgBattery;

        /// <summary>
        /// Is present value.
        /// </summary>
        private readonly ObservableValue<bool> _isPresent;

        /// <summary>
        /// Temperature value.
        /// </summary>
        private readonly BoundedValue<double> _temperature;

        /// <summary>
        /// CHarge level value.
        /// </summary>
        private readonly BoundedValue<double> _chargeLevel;

        /// <summary>
        /// Remaining charge time value.
        /// </summary>
        private readonly BoundedValue<double> _remainingChargeTime;

        /// <summary>
        /// Remaining time value.
        /// </summary>
        private readonly BoundedValue<double> _remainingTime;

        /// <summary>
        /// Charging event level.
        /// </summary>
        private readonly ObservableValue<EventLevel> _chargingEventLevel;

        /// <summary>
        /// Operating event level.
        /// </summary>
        private readonly ObservableValue<EventLevel> _operatingEventLevel;

        /// <summary>
        /// Battery event level value.
        /// </summary>
        private readonly ObservableValue<EventLevel> _chargeEventLevel;

        /// <summary>
        /// Is charging value.
        /// </summary>
        private readonly ObservableValue<bool> _isCharging;

        /// <summary>
        /// Is powering value.
        /// </summary>
        private readonly ObservableValue<bool> _isPowering;
        #endregion

        #region Properties

        /// <summary>
        /// Gets Battery identifier
        /// </summary>
        public BatteryIdentifier Identifier { get; }

        /// <summary>
        /// Gets a value indicating whether the battery is present.
        /// </summary>
        public IObservableValue<bool> IsPresent => _isPresent;

        /// <summary>
        /// Gets the temperature of the battery.
        /// </summary>
        public IBoundedValue<double> Temperature => _temperature;

        /// <summary>
        /// Gets the charge level of the battery.
        /// </summary>
        public IBoundedValue<double> ChargeLevel => _chargeLevel;

        /// <summary>
        /// Gets the remaining charge time of the battery.
        /// </summary>
        public IBoundedValue<double> RemainingChargeTime => _remainingChargeTime;

        /// <summary>
        /// Gets the remaining time of the battery.
        /// </summary>
        public IBoundedValue<double> RemainingTime => _remainingTime;

        /// <summary>
        /// Gets a value indicating the event level of the charging state.
        /// </summary>
        public IObservableValue<EventLevel> ChargingEventLevel => _chargingEventLevel;

        /// <summary>
        /// Gets a value indicating the event level related to operating conditions other than
        /// temperature and charging.
        /// </summary>
        public IObservableValue<EventLevel> OperatingEventLevel => _operatingEventLevel;

        /// <summary>
        /// Gets a value indicating the event level related to the charge level.
        /// </summary>
        public IObservableValue<EventLevel> ChargeEventLevel => _chargeEventLevel;

        /// <summary>
        /// Gets a value indicating whether the battery is charging or not.
        /// </summary>
        public IObservableValue<bool> IsCharging => _isCharging;

        /// <summary>
        /// Gets a value indicating whether the battery is able to power the device.
        /// </summary>
        public IObservableValue<bool> IsPowering => _isPowering;

        /// <summary>
        /// Initializes a new instance of the <see cref="Battery"/> class.
        /// </summary>
        public Battery(BatteryIdentifier identifier, HALServiceGatewayBridge.IBattery hsgBattery)
        {
            Identifier = identifier;
            _hsgBattery = hsgBattery;
            BoundedValueBuilder<double> boundedValueBuilder = new BoundedValueBuilder<double>();
            // The minimum boundary is absolute zero, so only physically impossible readings count
            // as out of bounds. There is no maximum.
            _temperature = boundedValueBuilder
                    .SetValue(0)
                    .SetReadOnly(true)
                    .SetUnitType(UnitType.Celsius)
                    .SetMinimumBoundary(-273.15)
                    .BuildResult(nameof(Temperature));

            // The same builder is reused for every value, so Reset is needed before each build.
            // Without it the previous value's boundary, unit and name settings would carry over.
            _chargeLevel = boundedValueBuilder.Reset()
                    .SetValue(0)
                    .SetFullBoundary(0, 100)
                    .SetReadOnly(true)
                    .SetUnitType(UnitType.Percent)
                    .BuildResult(nameof(ChargeLevel));

            _remainingChargeTime = boundedValueBuilder.Reset()
                    .SetValue(0)
                    .SetMinimumBoundary(0)
                    .SetReadOnly(true)
                    .SetUnitType(UnitType.Second)
                    .BuildResult(nameof(RemainingChargeTime));

            _remainingTime = boundedValueBuilder.Reset()
                    .SetValue(0)
                    .SetMinimumBoundary(0)
                    .SetReadOnly(true)
                    .SetUnitType(UnitType.Second)
                    .BuildResult(nameof(RemainingTime));

            // All event levels start at Normal so that observers see a defined level before the
            // first hardware read.
            ObservableValueBuilder<EventLevel> eventLevelBuilder = new ObservableValueBuilder<EventLevel>();
            _chargeEventLevel = eventLevelBuilder.SetReadOnly(true).SetValue(EventLevel.Normal).BuildResult(nameof(ChargeEventLevel));
            _chargingEventLevel = eventLevelBuilder.Reset().SetReadOnly(true).SetValue(EventLevel.Normal).BuildResult(nameof(ChargingEventLevel));
            _operatingEventLevel = eventLevelBuilder.Reset().SetReadOnly(true).SetValue(EventLevel.Normal).BuildResult(nameof(OperatingEventLevel));

            ObservableValueBuilder<bool> boolValueBuilder = new ObservableValueBuilder<bool>();
            // Reset is not called between the first two bool builds, so IsCharging is built on top
            // of the IsPresent settings. It is safe here only because both set the same read-only
            // flag and value.
            _isPresent = boolValueBuilder.SetReadOnly(true).SetValue(false).BuildResult(nameof(IsPresent));
            _isCharging = boolValueBuilder.SetReadOnly(true).SetValue(false).BuildResult(nameof(IsCharging));
            _isPowering = boolValueBuilder.Reset().SetReadOnly(true).SetValue(false).BuildResult(nameof(IsPowering));

            // This first read must run before the subscription below. Otherwise a signal could
            // arrive while values still hold their construction defaults.
            UpdateValues();

            // The handler runs on whatever thread the hardware signaler uses. UpdateValues is not
            // synchronized.
            _hsgBattery.GetSignalerOnBatteryStateChange().Subscribe(UpdateValues);
        }

        public void Dispose()
        {
            // This must unsubscribe the same method group passed to Subscribe, so that the
            // signaler can match and remove it.
            _hsgBattery.GetSignalerOnBatteryStateChange().Unsubscribe(UpdateValues);
        }

        /// <summary>
        /// Updates the values using the hardware battery instance.
        /// </summary>
        private void UpdateValues()
        {
            // Raw readings are kept in locals so that the out-of-bounds checks in LogBatteryValues
            // see what the hardware reported, before the bounded values store them.
            bool isPresent = _hsgBattery.IsPresent();
            bool isCharging = _hsgBattery.IsCharging();
            double temperature = _hsgBattery.GetTemperature();
            double chargeLevel = _hsgBattery.GetChargeLevel();
            double remainingChargeTime = _hsgBattery.GetRemainingChargeTime();
            double remainingTime = _hsgBattery.GetRemainingTime();

            _isPresent.SetValue(isPresent);
            _temperature.SetValue(temperature);
            _chargeLevel.SetValue(chargeLevel);
            _remainingChargeTime.SetValue(remainingChargeTime);
            _remainingTime.SetValue(remainingTime);
            // The hardware EventLevel is cast to the model EventLevel by its numeric value. Both
            // enums must therefore keep the same member order and values.
            _chargingEventLevel.SetValue((EventLevel)_hsgBattery.GetChargingEventLevel());
            _operatingEventLevel.SetValue((EventLevel)_hsgBattery.GetOperatingEventLevel());
            _chargeEventLevel.SetValue((EventLevel)_hsgBattery.GetChargeEventLevel());
            _isCharging.SetValue(isCharging);
            _isPowering.SetValue(_hsgBattery.IsPowering());

            // Every update produces an information log entry, even when nothing changed.
            LogBatteryValues(isPresent, temperature, chargeLevel, isCharging, remainingChargeTime, remainingTime);
        }

        /// <summary>
        /// Logs battery values.
        /// </summary>
        private void LogBatteryValues(bool isPresentValue, double newTemperature, double newChargeLevel, bool isChargingValue, double newRemainingChargeTime, double newRemainingTime)
        {
            // A missing battery reports meaningless readings, so the bounds checks are skipped and
            // only the event levels are logged.
            if (isPresentValue)
            {
                if (_temperature.IsValueOutOfBound(newTemperature))
                {
                    DiagnosticSingleton.Instance.Logger.LogWarning($"Temperature value out of bounds: {newTemperature}", nameof(LogBatteryValues));
                }
                if (_chargeLevel.IsValueOutOfBound(newChargeLevel))
                {
                    DiagnosticSingleton.Instance.Logger.LogWarning($"Charge level value out of bounds: {newChargeLevel}", nameof(LogBatteryValues));
                }
                // The remaining charge time is only checked while charging, because a non-charging
                // battery is expected to report a value outside the bounds.
                if (isChargingValue && _remainingChargeTime.IsValueOutOfBound(newRemainingChargeTime))
                {
                    DiagnosticSingleton.Instance.Logger.LogWarning($"Remaining charge time value out of bounds: {newRemainingChargeTime}", nameof(LogBatteryValues));
                }
                if (_remainingTime.IsValueOutOfBound(newRemainingTime))
                {
                    DiagnosticSingleton.Instance.Logger.LogWarning($"Remaining time value out of bounds: {newRemainingTime}", nameof(LogBatteryValues));
                }
            }

            // The logged values are the stored ones after SetValue, so they can differ from the
            // raw readings checked above if SetValue adjusts out-of-range input.
            DiagnosticSingleton.Instance.Logger.LogInformation(isPresentValue ? "Battery state set to: Present, "
                        + $"Temperature: {_temperature.Value}, "
                        + $"ChargeLevel: {_chargeLevel.Value}, "
                        + $"RemainingChargeTime: {_remainingChargeTime.Value}, "
                        + $"RemainingTime: {_remainingTime.Value}, "
                        + $"ChargeEventLevel: {_chargeEventLevel.Value}, "
                        + $"ChargingEventLevel: {_chargingEventLevel.Value}, "
                        + $"OperatingEventLevel: {_operatingEventLevel.Value}, "
                        + $"IsCharging: {_isCharging.Value}, "
                        + $"IsPowering: {_isPowering.Value}"
                    : "Battery state set to: Not present, "
                        + $"ChargeEventLevel: {_chargeEventLevel.Value}, "
                        + $"ChargingEventLevel: {_chargingEventLevel.Value}, "
                        + $"OperatingEventLevel: {_operatingEventLevel.Value}", nameof(LogBatteryValues));
        }
        #endregion
    }

}
