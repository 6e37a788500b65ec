namespace Minoza.BusinessCore.PlatformAccess.Interface
{
    using BaseUtil.Net.Value;
    using Minoza.Model.PlatformAccess;
    using System;

    /// <summary>
    /// Battery interface.
    /// </summary>
    public interface IBattery
    {
        /// <summary>
        /// Gets the identifier of this battery.
        /// </summary>
        /// <value>The identifier.</value>
        BatteryIdentifier Identifier { get; }

        /// <summary>
        /// Gets the indicator of presence of the battery.
        /// </summary>
        /// <value>The "is present" flag.</value>
        IObservableValue<Boolean> IsPresent { get; }

        /// <summary>
        /// Gets the battery temperature.
        /// </summary>
        /// <value>The battery temperature.</value>
        IBoundedValue<Double> Temperature { get; }

        /// <summary>
        /// Gets the battery charge level.
        /// </summary>
        /// <value>The charge level.</value>
        IBoundedValue<Double> ChargeLevel { get; }

        /// <summary>
        /// Gets the remaining time until the battery is charged.
        /// Undefined value: Conversion.UndefinedRemainingTime
        /// Age: internal refresh frequency towards CPU: 1s
        /// </summary>
        /// <value>The remaining charge time.</value>
        IBoundedValue<Double> RemainingChargeTime { get; }

        /// <summary>
        /// Gets the remaining time until the battery is empty.
        /// Undefined value: Conversion.UndefinedRemainingTime
        /// Age: internal refresh frequency towards CPU: 1s
        /// </summary>
        /// <value>The remaining time.</value>
        IBoundedValue<Double> RemainingTime { get; }

        /// <summary>
        /// Gets the battery charging event level.
        /// </summary>
        /// <value>The charging event level.</value>
        IObservableValue<EventLevel> ChargingEventLevel { get; }

        /// <summary>
        /// Gets the battery operating event level.
        /// </summary>
        /// <value>The operating event level.</value>
        IObservableValue<EventLevel> OperatingEventLevel { get; }

        /// <summary>
        /// Gets the battery charge level event level.
        /// </summary>
        /// <value>The charge level event level.</value>
        IObservableValue<EventLevel> ChargeEventLevel { get; }

        /// <summary>
        /// Gets the battery is charging.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the battery is charging; otherwise, <c>false</c>.
        /// </value>
        IObservableValue<Boolean> IsCharging { get; }

        /// <summary>
        /// Gets the indicator of power.
        /// </summary>
        /// <value>The "is powering" flag.</value>
        IObservableValue<Boolean> IsPowering { get; }
    }
}
