/*
 * Wraps a business-layer power source into model properties, each built from PropertyBuilderPool
 * with the matching business value as its source. It exposes a battery dictionary, read-only
 * numeric properties for combined charge and remaining discharge and charge time, and a read-only
 * plugged-in flag. The constructor also hooks each business battery's three event-level
 * observables to static handlers. These handlers log the new level as a warning through
 * DiagnosticSingleton.
 */
using System.Collections.Generic;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.PlatformAccess.Interface;
using Minoza.Model.Diagnostic;

namespace Minoza.Model.PlatformAccess
{
    /// <summary>
    /// Provides a model view of the <see cref="IPowerSource"/> interface.
    /// </summary>
    internal class PowerSource : IPowerSource
    {
        #region Construction

        /// <summary>
        /// Batteries are read twice from the business source: once to wrap them and once to attach
        /// the event-level handlers.
        /// </summary>
        public PowerSource(BusinessCore.PlatformAccess.Interface.IPowerSource powerSource)
        {
            Batteries = InitializeBatteries(powerSource.Batteries);
            CombinedChargeLevel = InitializeCombinedChargeLevel(powerSource.CombinedChargeLevel);
            TotalRemainingLifeTime = InitializeTotalRemainingLifeTime(powerSource.TimeToEmpty);
            TotalRemainingChargeTime = InitializeTotalRemainingChargeTime(powerSource.TimeToFull);
            IsPluggedIn = InitializeIsPluggedIn(powerSource.IsPowerByDc);
            
            RegisterBatteries(powerSource.Batteries.Values);
        }

        /// <summary>
        /// Each business key becomes a BatteryIdentifier built from its ToString() text and
        /// DebugName. If two keys produce equal identifiers, Dictionary.Add throws
        /// ArgumentException.
        /// </summary>
        private static Dictionary<BatteryIdentifier, IBattery> InitializeBatteries(
            IReadOnlyDictionary<BusinessCore.PlatformAccess.Interface.BatteryIdentifier, BusinessCore.PlatformAccess.Interface.IBattery> businessBatteries)
        {
            var batteries = new Dictionary<BatteryIdentifier, IBattery>();

            foreach (var businessBattery in businessBatteries)
            {
                batteries.Add(
                    new BatteryIdentifier(businessBattery.Key.ToString(), businessBattery.Key.DebugName),
                    new Battery(businessBattery.Value));
            }

            return batteries;
        }

        /// <summary>
        /// Handlers go on the business battery objects themselves, not on the wrapped Battery
        /// instances in the dictionary.
        /// </summary>
        private static void RegisterBatteries(IEnumerable<BusinessCore.PlatformAccess.Interface.IBattery> batteries)
        {
            foreach (BusinessCore.PlatformAccess.Interface.IBattery battery in batteries)
            {
                battery.ChargeEventLevel.ValueChanged += OnChargeEventLevelChanged;
                battery.ChargingEventLevel.ValueChanged += OnChargingEventLevelChanged;
                battery.OperatingEventLevel.ValueChanged += OnOperatingEventLevelChanged;
            }
        }

        #endregion
        #region Callback Event Handlers
        
        private static void OnOperatingEventLevelChanged(object sender, System.EventArgs e)
        {
            // The sender should be the observable whose value changed. If it is null or of another
            // type, the logged level falls back to Warning. The message is logged at warning
            // severity whatever the level is.
            BusinessCore.PlatformAccess.Interface.EventLevel eventLevel = (sender as ObservableValue<BusinessCore.PlatformAccess.Interface.EventLevel>)?.Value ?? BusinessCore.PlatformAccess.Interface.EventLevel.Warning;
            DiagnosticSingleton.Instance.Logger.LogWarning($"Batteries operating Event Level: {eventLevel}", $"{nameof(OnOperatingEventLevelChanged)}");
        }

        private static void OnChargingEventLevelChanged(object sender, System.EventArgs e)
        {
            BusinessCore.PlatformAccess.Interface.EventLevel eventLevel = (sender as ObservableValue<BusinessCore.PlatformAccess.Interface.EventLevel>)?.Value ?? BusinessCore.PlatformAccess.Interface.EventLevel.Warning;
            DiagnosticSingleton.Instance.Logger.LogWarning($"Batteries charging Event Level: {eventLevel}", $"{nameof(OnChargingEventLevelChanged)}");
        }

        private static void OnChargeEventLevelChanged(object sender, System.EventArgs e)
        {
            BusinessCore.PlatformAccess.Interface.EventLevel eventLevel = (sender as ObservableValue<BusinessCore.PlatformAccess.Interface.EventLevel>)?.Value ?? BusinessCore.PlatformAccess.Interface.EventLevel.Warning;
            DiagnosticSingleton.Instance.Logger.LogWarning($"Batteries charge Event Level: {eventLevel}", $"{nameof(OnChargeEventLevelChanged)}");
        }
        #endregion
        #region Initialization
        /// <summary>
        /// Combined charge gets diagnostic property logging, a predefined 0.01 increment, percent
        /// unit and its property name. The two time properties below pass no logging handler and no
        /// name.
        /// </summary>
        private static INumericProperty<double> InitializeCombinedChargeLevel(IBoundedValue<double> combinedChargeLevel)
        {
            INumericProperty<double> numericProperty = PropertyBuilderPool.Instance
                .GetNumericPropertyBuilderInstance<double>(Model.Diagnostic.DiagnosticSingleton.HandlePropertyLogging, $"{nameof(InitializeCombinedChargeLevel)}")
                .SetSourceValue(combinedChargeLevel)
                .SetIncrementPreDefined(
                    new PredefinedStrategy<double>(
                        new double[] { 0.01 },
                        NotificationLockProvider.Instance.PropertyChangedLock))
                .SetUnit(UnitType.Percent)
                .SetReadonly(true)
                .BuildResult(nameof(CombinedChargeLevel));

            return numericProperty;
        }

        private static INumericProperty<double> InitializeTotalRemainingLifeTime(IBoundedValue<double> timeToEmpty)
        {
            // The remaining time to empty is shown in seconds with no decimal digits and cannot be
            // edited.
            INumericProperty<double> numericProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, $"{nameof(InitializeTotalRemainingLifeTime)}")
                .SetSourceValue(timeToEmpty)
                .SetUnit(UnitType.Second)
                .SetDecimalDigits(0)
                .SetReadonly(true)
                .BuildResult();

            return numericProperty;
        }

        private static INumericProperty<double> InitializeTotalRemainingChargeTime(IBoundedValue<double> timeToFull)
        {
            INumericProperty<double> numericProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, $"{nameof(InitializeTotalRemainingChargeTime)}")
                .SetSourceValue(timeToFull)
                .SetUnit(UnitType.Second)
                .SetDecimalDigits(0)
                .SetReadonly(true)
                .BuildResult();

            return numericProperty;
        }

        private static IValueProperty<bool> InitializeIsPluggedIn(IObservableValue<bool> isPowerByDc)
        {
            // Exposes the business DC-power flag as a read-only boolean, with no logging handler.
            return PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(null, $"{nameof(InitializeIsPluggedIn)}")
                .SetSourceValue(isPowerByDc)
                .SetReadOnly(true)
                .BuildResult();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Keys are model identifiers, not business ones, so a lookup needs a BatteryIdentifier
        /// built the same way as in InitializeBatteries.
        /// </summary>
        public IReadOnlyDictionary<BatteryIdentifier, IBattery> Batteries { get; }

        public INumericProperty<double> CombinedChargeLevel { get; }

        public INumericProperty<double> TotalRemainingLifeTime { get; }
        
        public INumericProperty<double> TotalRemainingChargeTime { get; }
        
        public IValueProperty<bool> IsPluggedIn { get; }
        #endregion
    }
}
