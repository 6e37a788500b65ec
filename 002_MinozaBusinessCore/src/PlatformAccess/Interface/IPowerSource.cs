namespace Minoza.BusinessCore.PlatformAccess.Interface
{
    using BaseUtil.Net.Value;
    using Minoza.Model.PlatformAccess;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Power source interface.
    /// </summary>
    public interface IPowerSource
    {
        /// <summary>
        /// Gets the batteries.
        /// </summary>
        /// <value>The batteries.</value>
        IReadOnlyDictionary<BatteryIdentifier, IBattery> Batteries
        {
            // Keyed by identifier; a battery can be present or absent through its own IsPresent.
            get;
        }

        /// <summary>
        /// Gets the batteries overall charge level.
        /// The value represents the summary of all batteries (when more than 1).
        /// Undefined value: Conversion.UndefinedChargeLevel
        /// Age: internal refresh frequency towards CPU: 1s
        /// </summary>
        /// <value>The charge level.</value>
        IBoundedValue<Double> CombinedChargeLevel
        {
            get;
        }

        /// <summary>
        /// Gets the charge level event level.
        /// </summary>
        /// <value>The charge level event level.</value>
        IObservableValue<EventLevel> ChargeEventLevel
        {
            get;
        }

        /// <summary>
        /// Gets the power source operating temperature event level.
        /// </summary>
        /// <value>The power source operating temperature event level.</value>
        IObservableValue<EventLevel> OperatingTemperatureEventLevel
        {
            get;
        }

        /// <summary>
        /// Gets the time to empty.
        /// Age: internal refresh frequency towards CPU: 1s
        /// </summary>
        /// <value>The time to empty.</value>
        IBoundedValue<Double> TimeToEmpty
        {
            get;
        }

        /// <summary>
        /// Gets the time to full.
        /// Age: internal refresh frequency towards CPU: 1s
        /// </summary>
        /// <value>The time to full.</value>
        IBoundedValue<Double> TimeToFull
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the power source is powered by batteries.
        /// </summary>
        /// <value><c>true</c> if the power source is powered by batteries; otherwise, <c>false</c>.</value>
        IObservableValue<Boolean> IsPowerByBatteries
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the power source is powered by DC.
        /// </summary>
        /// <value><c>true</c> if the power source is powered by DC; otherwise, <c>false</c>.</value>
        IObservableValue<Boolean> IsPowerByDc
        {
            get;
        }
    }
}
