namespace Minoza.BusinessCore.PlatformAccess
{
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;
    using Minoza.BusinessCore.Diagnostic;
    using Minoza.BusinessCore.PlatformAccess.Interface;
    using PlatformErrorEventArgs = Minoza.BusinessCore.PlatformAccess.Interface.PlatformErrorEventArgs;
    using PlatformError = Minoza.BusinessCore.PlatformAccess.Interface.PlatformError;
    using IPowerSource = Minoza.BusinessCore.PlatformAccess.Interface.IPowerSource;
    using IBattery = Minoza.BusinessCore.PlatformAccess.Interface.IBattery;
    using BatteryIdentifier = Minoza.BusinessCore.PlatformAccess.Interface.BatteryIdentifier;
    using Minoza.Model.PlatformAccess;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Aggregates all hardware batteries into combined power values. It raises OnWarningLevel when
    /// the hardware reports a critical charge or temperature level.
    /// </summary>
    internal sealed class PowerSource : IPowerSource, IDisposable
    {
        #region Variables

        /// <summary>
        /// HSG power source.
        /// </summary>
        private readonly global::HALServiceGatewayBridge.IPowerSource _hsgPowerSource;

        /// <summary>
        /// Combined charge level value.
        /// </summary>
        private readonly BoundedValue<double> _combinedChargeLevel;

        /// <summary>
        /// Operating event level value.
        /// </summary>
        private readonly ObservableValue<EventLevel> _operatingTemperatureEventLevel;

        /// <summary>
        /// Charge event level value.
        /// </summary>
        private readonly ObservableValue<EventLevel> _chargeEventLevel;

        /// <summary>
        /// Time to empty value.
        /// </summary>
        private readonly BoundedValue<double> _timeToEmpty;

        /// <summary>
        /// Time to full value.
        /// </summary>
        private readonly BoundedValue<double> _timeToFull;

        /// <summary>
        /// Is power by batteries value.
        /// </summary>
        private readonly ObservableValue<bool> _isPowerByBatteries;

        /// <summary>
        /// Is power by DC value.
        /// </summary>
        private readonly ObservableValue<bool> _isPowerByDc;

        /// <summary>
        /// Batery dictionary.
        /// </summary>
        private readonly Dictionary<BatteryIdentifier, IBattery> _batteries;
        #endregion

        #region Properties
        /// <summary>
        /// Gets a dictionary of internally handled battery objects for each installed battery.
        /// </summary>
        public IReadOnlyDictionary<BatteryIdentifier, IBattery> Batteries => _batteries;

        /// <summary>
        /// Gets the combined changed level of all installed batteries which are present.
        /// </summary>
        public IBoundedValue<double> CombinedChargeLevel => _combinedChargeLevel;

        /// <summary>
        /// Gets the time to empty the system considering the discharge speed of all installed batteries which are present.
        /// </summary>
        public IBoundedValue<double> TimeToEmpty => _timeToEmpty;

        /// <summary>
        /// Gets the time to fully load all installed batteries.
        /// </summary>
        public IBoundedValue<double> TimeToFull => _timeToFull;

        /// <summary>
        /// Gets a value indicating whether the device is powered by any installed and present battery.
        /// </summary>
        public IObservableValue<bool> IsPowerByBatteries => _isPowerByBatteries;

        /// <summary>
        /// Gets a value indicating whether the device is currently connected to DC.
        /// </summary>
        public IObservableValue<bool> IsPowerByDc => _isPowerByDc;

        /// <summary>
        /// Gets a value indicating the event level of the battery charge.
        /// </summary>
        public IObservableValue<EventLevel> ChargeEventLevel => _chargeEventLevel;

        /// <summary>
        /// Gets a value indicating the event level of the operating temperature of the system.
        /// </summary>
        public IObservableValue<EventLevel> OperatingTemperatureEventLevel => _operatingTemperatureEventLevel;

        /// <summary>
        /// Handlers attached to OnWarningLevel.
        /// </summary>
        private EventHandler<PlatformErrorEventArgs> _onWarningLevel;

        internal event EventHandler<PlatformErrorEventArgs> OnWarningLevel
        {
            add
            {
                _onWarningLevel += value;

                // A handler attached after a critical level was already reported still receives it.
                RaiseCriticalLevels(value);
            }

            remove
            {
                _onWarningLevel -= value;
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PowerSource"/> class.
        /// </summary>
        public PowerSource(global::HALServiceGatewayBridge.IPowerSource hsgPowerSource)
        {
            _hsgPowerSource = hsgPowerSource;
            _batteries = new Dictionary<BatteryIdentifier, IBattery>();
            // The battery set is fixed here. Batteries reported later by the hardware are not
            // added. A duplicate id would make Add throw.
            foreach (global::HALServiceGatewayBridge.IBattery hsgBattery in _hsgPowerSource.GetBatteries())
            {
                var batteryId = new BatteryIdentifier(hsgBattery.GetId());
                _batteries.Add(batteryId, new Battery(batteryId, hsgBattery));
            }

            // The combined level uses a 0 to 100 boundary, matching the average of each battery's
            // percentage.
            _combinedChargeLevel = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                    .SetValue(0)
                    .SetFullBoundary(0, 100)
                    .SetReadOnly(true)
                    .SetUnitType(UnitType.Percent)
                    .BuildResult(nameof(CombinedChargeLevel));

            _chargeEventLevel = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<EventLevel>()
                .SetReadOnly(true).SetValue(EventLevel.Normal)

                .BuildResult(nameof(ChargeEventLevel));
            _operatingTemperatureEventLevel = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<EventLevel>()
                .SetReadOnly(true).SetValue(EventLevel.Normal)

                .BuildResult(nameof(OperatingTemperatureEventLevel));

            _timeToEmpty = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                    .SetValue(0)
                    .SetMinimumBoundary(0)
                    .SetReadOnly(true)
                    .SetUnitType(UnitType.Second)
                    .BuildResult(nameof(TimeToEmpty));

            _timeToFull = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                    .SetValue(0)
                    .SetMinimumBoundary(0)
                    .SetReadOnly(true)
                    .SetUnitType(UnitType.Second)
                    .BuildResult(nameof(TimeToFull));

            _isPowerByBatteries = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>()
                    .SetReadOnly(true)
                    .SetValue(false)
                    .BuildResult(nameof(IsPowerByBatteries));

            _isPowerByDc = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>()
                    .SetReadOnly(true)
                    .SetValue(false)
                    .BuildResult(nameof(IsPowerByDc));

            // The initial update may already find a critical level; handlers attached later
            // receive it when they subscribe.
            UpdateValues();

            _hsgPowerSource.GetSignalerOnPowerSourceChange().Subscribe(UpdateValues);
        }

        public void Dispose()
        {
            // The cast relies on the dictionary only ever holding Battery instances created in the
            // constructor.
            foreach (IBattery battery in _batteries.Values)
            {
                ((Battery)battery).Dispose();
            }
            _hsgPowerSource.GetSignalerOnPowerSourceChange().Unsubscribe(UpdateValues);
        }

        /// <summary>
        /// Updates the values using the hardware battery instance.
        /// </summary>
        private void UpdateValues()
        {
            // Critical levels are checked before any value is stored, so the shutdown request does
            // not wait for the refresh below.
            ValidateWarningEventLevel();

            // Time to empty comes from the hardware total, while time to full is summed here from
            // each battery.
            double timeToEmpty = _hsgPowerSource.GetAverageTimeToEmptyTotal();
            double timeToFull = GetTimeToFull();

            // Out-of-bound readings are only logged. The value is still passed to SetValue below.
            if (_timeToEmpty.IsValueOutOfBound(timeToEmpty))
            {
                DiagnosticSingleton.Instance.Logger.LogWarning($"Time to empty value out of bounds: {timeToEmpty}", nameof(UpdateValues));
            }

            if (_timeToFull.IsValueOutOfBound(timeToFull))
            {
                DiagnosticSingleton.Instance.Logger.LogWarning($"Time to full value out of bounds: {timeToFull}", nameof(UpdateValues));
            }

            _combinedChargeLevel.SetValue(GetCombinedChargeLevel());
            _chargeEventLevel.SetValue((EventLevel)_hsgPowerSource.GetPowerEventLevel());
            _operatingTemperatureEventLevel.SetValue((EventLevel)_hsgPowerSource.GetTemperatureEventLevel());
            _timeToEmpty.SetValue(timeToEmpty);
            _timeToFull.SetValue(timeToFull);
            _isPowerByBatteries.SetValue(_hsgPowerSource.IsPowerByBatteries());
            _isPowerByDc.SetValue(_hsgPowerSource.IsPowerByDc());

            DiagnosticSingleton.Instance.Logger.LogInformation($"PowerSource state set to: Combine charge level: {_combinedChargeLevel.Value} " +
                $"Time to empty: {_timeToEmpty.Value}, " +
                $"Time to full: {_timeToFull.Value}, " +
                $"IsPowerByBatteries: {_isPowerByBatteries.Value}, " +
                $"IsPowerByDc: {_isPowerByDc.Value}", nameof(UpdateValues));
        }

        private void ValidateWarningEventLevel()
        {
            DiagnosticSingleton.Instance.Logger.LogInformation("PowerSource EventLevels:" +
                $"Charge: {_hsgPowerSource.GetPowerEventLevel()}, " +
                $"BatteriesTemperature: {_hsgPowerSource.GetTemperatureEventLevel()}", nameof(ValidateWarningEventLevel));

            RaiseCriticalLevels(_onWarningLevel);
        }

        private void RaiseCriticalLevels(EventHandler<PlatformErrorEventArgs> handler)
        {
            // Charge and temperature are checked independently, so both warnings can fire in one
            // update.
            if (_hsgPowerSource.GetPowerEventLevel() == HALServiceGatewayBridge.EventLevel.CriticalOperation)
            {
                handler?.Invoke(this, new PlatformErrorEventArgs(PlatformError.LowBattery));
            }

            if (_hsgPowerSource.GetTemperatureEventLevel() == HALServiceGatewayBridge.EventLevel.CriticalOperation)
            {
                handler?.Invoke(this, new PlatformErrorEventArgs(PlatformError.HotBattery));
            }
        }

        /// <summary>
        /// This averages only over present batteries. For example, batteries at 80 and 40 percent
        /// with a third one missing give 60. With none present, it returns 0 instead of dividing by
        /// zero.
        /// </summary>
        private double GetCombinedChargeLevel()
        {
            double totalChargeLevel = 0;
            int numOfBatteriesPresent = 0;

            foreach (global::HALServiceGatewayBridge.IBattery battery in _hsgPowerSource.GetBatteries())
            {
                if (battery.IsPresent())
                {
                    totalChargeLevel += battery.GetChargeLevel();
                    numOfBatteriesPresent++;
                }
            }

            return numOfBatteriesPresent == 0 ? 0 : totalChargeLevel / numOfBatteriesPresent;
        }

        /// <summary>
        /// This sums every battery, present or not, and queries the hardware list again instead of
        /// using the cached dictionary. For example, 1800 plus 3600 gives 5400.
        /// </summary>
        private double GetTimeToFull()
        {
            return _hsgPowerSource.GetBatteries().Sum((global::HALServiceGatewayBridge.IBattery battery) => battery.GetRemainingChargeTime());
        }
    }
}
