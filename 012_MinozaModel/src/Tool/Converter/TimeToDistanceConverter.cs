using System;
using UltrasoundFoundation;
using BaseUtil.Net;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;

namespace Minoza.Model.Tool.Converter
{
    /// <summary>
    ///     A <see cref="IUnitConverter{T}" /> converting a distance to/from a velocity * time.
    /// </summary>
    public sealed class TimeToDistanceConverter : IUnitConverter<double>
    {
        private UnitType _targetUnit;
        private UnitType _sourceUnit;

        // The observable double value representing the velocity in unit/time.
        private readonly IBoundedValue<double> _velocity;

        /// <summary>
        ///     Gets or sets the target unit of the converter.
        /// </summary>
        /// <value>
        ///     The target unit.
        /// </value>
        public UnitType TargetUnit
        {
            get { return _targetUnit; }
            set
            {
                if (_targetUnit == value)
                {
                    return;
                }

                // Checked against the current source before storing, so a failed set throws and
                // leaves the old unit.
                ValidateUnitConversion(_sourceUnit, value);
                _targetUnit = value;

                // Raised only on an actual change, because equal values return early.
                RaiseChanged();
            }
        }

        /// <summary>
        ///     Gets or sets the source unit of the converter.
        /// </summary>
        /// <value>
        ///     The source unit.
        /// </value>
        public UnitType SourceUnit
        {
            get { return _sourceUnit; }
            set
            {
                if (_sourceUnit == value)
                {
                    return;
                }

                // Argument order is source then target here, while the constructor passes target
                // then source.
                ValidateUnitConversion(value, _targetUnit);
                _sourceUnit = value;

                RaiseChanged();
            }
        }
        /// <summary>
        ///     Occurs when the converter changed.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        ///     Initializes a new instance of the <see cref="TimeToDistanceConverter" /> class.
        /// </summary>
        /// <param name="distanceUnit">The target unit.</param>
        /// <param name="timeUnit">The source unit.</param>
        /// <param name="velocity">The velocity value.</param>
        /// <exception cref="ArgumentNullException">velocity</exception>
        public TimeToDistanceConverter(UnitType distanceUnit, UnitType timeUnit, IBoundedValue<double> velocity)
        {
            velocity.ThrowIfNull(nameof(velocity));
            // Throws NotSupportedException before any field is set, so a bad pair never yields a
            // converter.
            ValidateUnitConversion(distanceUnit, timeUnit);
            _targetUnit = distanceUnit;
            _sourceUnit = timeUnit;
            // Held by reference, so a later change of the velocity value or unit changes what
            // Convert returns.
            _velocity = velocity;
        }

        /// <summary>
        ///     Makes a deep copy of this converter.
        /// </summary>
        /// <returns>
        ///     A copy of this converter.
        /// </returns>
        public IUnitConverter<double> Clone()
        {
            // The copy shares the same velocity object and has no Changed subscribers.
            return new TimeToDistanceConverter(TargetUnit, SourceUnit, _velocity);
        }

        /// <summary>
        ///     Converts the specified value with the current configuration.
        /// </summary>
        /// <param name="value">The value to be converter.</param>
        /// <returns>
        ///     The converted value.
        /// </returns>
        public double Convert(double value)
        {
            // The velocity value and unit are read at each call rather than cached.
            return ConversionUtils.Convert(value, _sourceUnit, _targetUnit, _velocity.Value, _velocity.Unit);
        }

        /// <summary>
        ///     ConvertBacks the specified value with the current configuration.
        /// </summary>
        /// <param name="value">The value to be converted back.</param>
        /// <returns>The back converted value.</returns>
        public double ConvertBack(double value)
        {
            // The same conversion with source and target swapped.
            return ConversionUtils.Convert(value, _targetUnit, _sourceUnit, _velocity.Value, _velocity.Unit);
        }

        /// <summary>
        ///     Indicates whether the two units passed in parameter are configured for conversion.
        /// </summary>
        /// <param name="distanceUnit">The first unit to be tested.</param>
        /// <param name="timeUnit">The second unit to be tested.</param>
        /// <returns>
        ///     <c>true</c> if the units are convertible, <c>false</c> otherwise.
        /// </returns>
        public bool IsConvertible(UnitType distanceUnit, UnitType timeUnit)
        {
            return ConversionUtils.IsConversionPossible(distanceUnit, timeUnit);
        }

        /// <summary>
        ///     Raises the <see cref="Changed" /> event.
        /// </summary>
        private void RaiseChanged()
        {
            // Raised with null event args.
            Changed?.Invoke(this, null);
        }

        /// <summary>
        ///     Validates the unit conversion possibility.
        /// </summary>
        /// <param name="distanceUnit">The distance unit.</param>
        /// <param name="timeUnit">The time unit.</param>
        /// <exception cref="NotSupportedException">
        ///     If the two units are not convertible.
        /// </exception>
        private void ValidateUnitConversion(UnitType distanceUnit, UnitType timeUnit)
        {
            if (!IsConvertible(distanceUnit, timeUnit))
            {
                // The message lists the units in the order they were passed.
                throw new NotSupportedException(string.Format("Cannot converter from/to {0} to/from {1}.",
                                                              distanceUnit,
                                                              timeUnit));
            }
        }
    }
}
